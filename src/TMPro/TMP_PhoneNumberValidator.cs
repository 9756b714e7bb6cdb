/*
 * Formats digits typed into a TMPro input as a phone number shaped like (ddd) ddd-dddd, taking
 * only digits and adding the punctuation itself. Each call walks i from 0 up to the current text
 * length. Every case it passes sets pos, but only the case equal to the length appends text, so
 * the length of the text alone decides what is added and where pos ends.
 */
using UnityEngine;
 
namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator 
    {    
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Non-digits are rejected before text or pos are touched; the log line above runs on
            // every call, including rejected ones.
            if (ch < '0' || ch > '9')
                return (char)0;
 
            int length = text.Length;
            // Typing 0, 3, 1 into an empty field: length 0 gives "(0" with pos 2, length 2 adds
            // "3" with pos 3, and length 3 adds "1) " to make "(031) " with pos 6. Later digits
            // pass through cases 6 to 13 and finish at 14 characters, "(031) 000-0000".
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    //"(031" 출력
                    case 0:
                        if (i == length)
                        {
                            text += "(" + ch;
                        }
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 2;
                        break;
                    case 2:
                        if(i == length)
                        {
                            text += ch;
                        }
                        pos = 3;
                        break;
                               //"031)"출력
                    case 3:
                        if (i == length)
                        {
                            // ch + ") " is string concatenation because one operand is a string,
                            // so the digit and the closing parenthesis with a space are appended
                            // together.
                            text += ch + ") ";
						}
                        pos = 6;
                        break;
 
                    // Cases 1, 4, 5 and 9 run only when the text already has that length from some
                    // other edit; they insert the missing punctuation before the digit, e.g.
                    // "(031" at length 4 becomes "(031) 5" with pos 7.
                    case 4:
                        if (i == length)
                        {
                            text += ") " + ch;
                        }
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                        {
                            text += " " + ch;
                        }
                        pos = 7;
                        break; 
                    case 6:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 8;
                        break;
                    //"031) 000-" 출력
                    case 8:
                        if (i == length)
                        {
                            text += ch + "-";
                        }
                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                        {
                            text += "-" + ch;
                        }
                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 13;
                        break;
                    case 13:
                        if (i == length)
                        {
                            text += ch;
                        }
                        pos = 14;
                        break;
                }
            }
            // Once the text holds 14 or more characters, no case matches its length, so nothing is
            // appended, pos stays at 14 from case 13, and ch is still returned.
            return ch;
        }
		
    } //End of class PhoneNumberValidator
}
