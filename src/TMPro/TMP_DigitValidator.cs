/*
 * Accepts only the characters 0 to 9, appending each to the end of the text whatever pos is and
 * moving pos one place; any other character returns (char)0 and leaves text and pos untouched.
 */
using UnityEngine;
using TMPro;

namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    } //End of class DigitValidator
}
