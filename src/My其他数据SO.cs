/*
 * Holds global tuning numbers shared across levels, plus a pair of methods that encode text as hex
 * and decode it again. F_Init_My其他数据SO copies 24 values into private serialized fields, each
 * readable only through its getter, and then calls F_Test. F_Test stamps the current local time
 * into a string and stores the encoded form beside it, so both show in the inspector.
 * ToEnhancedHexString turns a string into UTF-8 bytes, XORs each byte with one fixed value and
 * writes the bytes as lowercase hex. FromEnhancedHexString reverses those steps in the opposite
 * order, so the two are inverses for any string.
 */
using UnityEngine;

/// <summary>
/// A single public string with an explicit parameterless constructor, marked serializable so Unity
/// can store it as a field value.
/// </summary>
[System.Serializable]//为了能给test类动态赋值
public class Test_14514
{
    public Test_14514()
    {}
    public string str;
}
public class My其他数据SO : ScriptableObject
{
    /// <summary>
    /// Assigns the fields in the same order as the parameters and only then calls F_Test, so each
    /// call also overwrites the stored time strings with the moment of this call.
    /// </summary>
    public void F_Init_My其他数据SO(float m幼师_移动速度, float m幼师_安抚速度每秒, float m助教_移动速度, float m助教_安抚速度每秒, float m零食类_销毁时减少周围小孩困意值, float m乐高_对玩家控制时间, float m电动警车_拐角时减少对位小孩困意值, float m装修日_减少所有小孩困意值每秒, float m家长咨询日_来电间隔X, float m家长咨询日_来电间隔Y, float m家长咨询日_对玩家控制时间, float m家长咨询日_操作时间, float m家长助教日_减少周围小孩困意值, float m幼儿园开放日_家长观察的时间, float m幼儿园开放日_观察多久没满足下限就不满意, float m幼儿园开放日_两个家长来的间隔时间X, float m幼儿园开放日_两个家长来的间隔时间Y, float m幼儿园开放日_满意的下限, float m幼师_对紫角头的伤害, float m幼师_狮吼功初始CD, float m幼师_狮吼功CD, float mInGame小星星1_百分比位置, float mInGame小星星2_百分比位置, float mInGame小星星3_百分比位置)
    {
        _m幼师_移动速度 = m幼师_移动速度;
        _m幼师_安抚速度每秒 = m幼师_安抚速度每秒;
        _m助教_移动速度 = m助教_移动速度;
        _m助教_安抚速度每秒 = m助教_安抚速度每秒;
        _m零食类_销毁时减少周围小孩困意值 = m零食类_销毁时减少周围小孩困意值;
        _m乐高_对玩家控制时间 = m乐高_对玩家控制时间;
        _m电动警车_拐角时减少对位小孩困意值 = m电动警车_拐角时减少对位小孩困意值;
        _m装修日_减少所有小孩困意值每秒 = m装修日_减少所有小孩困意值每秒;
        _m家长咨询日_来电间隔X = m家长咨询日_来电间隔X;
        _m家长咨询日_来电间隔Y = m家长咨询日_来电间隔Y;
        _m家长咨询日_对玩家控制时间 = m家长咨询日_对玩家控制时间;
        _m家长咨询日_操作时间 = m家长咨询日_操作时间;
        _m家长助教日_减少周围小孩困意值 = m家长助教日_减少周围小孩困意值;
        _m幼儿园开放日_家长观察的时间 = m幼儿园开放日_家长观察的时间;
        _m幼儿园开放日_观察多久没满足下限就不满意 = m幼儿园开放日_观察多久没满足下限就不满意;
        _m幼儿园开放日_两个家长来的间隔时间X = m幼儿园开放日_两个家长来的间隔时间X;
        _m幼儿园开放日_两个家长来的间隔时间Y = m幼儿园开放日_两个家长来的间隔时间Y;
        _m幼儿园开放日_满意的下限 = m幼儿园开放日_满意的下限;
        _m幼师_对紫角头的伤害 = m幼师_对紫角头的伤害;
        _m幼师_狮吼功初始CD = m幼师_狮吼功初始CD;
        _m幼师_狮吼功CD = m幼师_狮吼功CD;
        _mInGame小星星1_百分比位置 = mInGame小星星1_百分比位置;
        _mInGame小星星2_百分比位置 = mInGame小星星2_百分比位置;
        _mInGame小星星3_百分比位置 = mInGame小星星3_百分比位置;
        F_Test();
    }
    [SerializeField] private float _m幼师_移动速度;
    public float _幼师_移动速度 { get { return _m幼师_移动速度; } }
    [SerializeField] private float _m幼师_安抚速度每秒;
    public float _幼师_安抚速度每秒 { get { return _m幼师_安抚速度每秒; } }
    [SerializeField] private float _m助教_移动速度;
    public float _助教_移动速度 { get { return _m助教_移动速度; } }
    [SerializeField] private float _m助教_安抚速度每秒;
    public float _助教_安抚速度每秒 { get { return _m助教_安抚速度每秒; } }
    [SerializeField] private float _m零食类_销毁时减少周围小孩困意值;
    public float _零食类_销毁时减少周围小孩困意值 { get { return _m零食类_销毁时减少周围小孩困意值; } }
    [SerializeField] private float _m乐高_对玩家控制时间;
    public float _乐高_对玩家控制时间 { get { return _m乐高_对玩家控制时间; } }
    [SerializeField] private float _m电动警车_拐角时减少对位小孩困意值;
    public float _电动警车_拐角时减少对位小孩困意值 { get { return _m电动警车_拐角时减少对位小孩困意值; } }
    [SerializeField] private float _m装修日_减少所有小孩困意值每秒;
    public float _装修日_减少所有小孩困意值每秒 { get { return _m装修日_减少所有小孩困意值每秒; } }
    [SerializeField] private float _m家长咨询日_来电间隔X;
    public float _家长咨询日_来电间隔X { get { return _m家长咨询日_来电间隔X; } }
    [SerializeField] private float _m家长咨询日_来电间隔Y;
    public float _家长咨询日_来电间隔Y { get { return _m家长咨询日_来电间隔Y; } }
    [SerializeField] private float _m家长咨询日_对玩家控制时间;
    public float _家长咨询日_对玩家控制时间 { get { return _m家长咨询日_对玩家控制时间; } }
    [SerializeField] private float _m家长咨询日_操作时间;
    public float _家长咨询日_操作时间 { get { return _m家长咨询日_操作时间; } }
    [SerializeField] private float _m家长助教日_减少周围小孩困意值;
    public float _家长助教日_减少周围小孩困意值 { get { return _m家长助教日_减少周围小孩困意值; } }
    [SerializeField] private float _m幼儿园开放日_家长观察的时间;
    public float _幼儿园开放日_家长观察的时间 { get { return _m幼儿园开放日_家长观察的时间; } }
    [SerializeField] private float _m幼儿园开放日_观察多久没满足下限就不满意;
    public float _幼儿园开放日_观察多久没满足下限就不满意 { get { return _m幼儿园开放日_观察多久没满足下限就不满意; } }
    [SerializeField] private float _m幼儿园开放日_两个家长来的间隔时间X;
    public float _幼儿园开放日_两个家长来的间隔时间X { get { return _m幼儿园开放日_两个家长来的间隔时间X; } }
    [SerializeField] private float _m幼儿园开放日_两个家长来的间隔时间Y;
    public float _幼儿园开放日_两个家长来的间隔时间Y { get { return _m幼儿园开放日_两个家长来的间隔时间Y; } }
    [SerializeField] private float _m幼儿园开放日_满意的下限;
    public float _幼儿园开放日_满意的下限 { get { return _m幼儿园开放日_满意的下限; } }
    [SerializeField] private float _m幼师_对紫角头的伤害;
    public float _幼师_对紫角头的伤害 { get { return _m幼师_对紫角头的伤害; } }
    [SerializeField] private float _m幼师_狮吼功初始CD;
    public float _幼师_狮吼功初始CD { get { return _m幼师_狮吼功初始CD; } }
    [SerializeField] private float _m幼师_狮吼功CD;
    public float _幼师_狮吼功CD { get { return _m幼师_狮吼功CD; } }

    [SerializeField] private float _mInGame小星星1_百分比位置;
    public float _InGame小星星1_百分比位置 { get { return _mInGame小星星1_百分比位置; } }
    [SerializeField] private float _mInGame小星星2_百分比位置;
    public float _InGame小星星2_百分比位置 { get { return _mInGame小星星2_百分比位置; } }
    [SerializeField] private float _mInGame小星星3_百分比位置;
    public float _InGame小星星3_百分比位置 { get { return _mInGame小星星3_百分比位置; } }




    [SerializeField] private string 原本_时间加火山哥哥;//这样查看过程来防止外界注入（因为我的混淆很简单）
    [SerializeField] private string 哈希混淆结果;
    [SerializeField] private string 规则乱序;
    /// <summary>
    /// Reads DateTime.Now separately for each log and for the stored string, so the logged times
    /// and the stored one can differ slightly; ToString() uses the current culture's date format,
    /// so the stored text varies by machine settings.
    /// </summary>
    private void F_Test()
    {
        Debug.Log(System.DateTime.Now);
        Debug.Log(System.DateTime.Now.ToString());
        原本_时间加火山哥哥= System.DateTime.Now.ToString()+" zaltatix";
        // The encoded result has two characters per UTF-8 byte of the source, so a 20-byte string
        // becomes 40 hex characters.
        哈希混淆结果 = ToEnhancedHexString(原本_时间加火山哥哥);
        Debug.Log("原本_时间加火山哥哥=" + 原本_时间加火山哥哥);
        Debug.Log("哈希混淆结果=" + 哈希混淆结果);
        Debug.Log("规则乱序=暂无");
    }
    // 将字符串转换为加强版十六进制编码
    public static string ToEnhancedHexString(string input)
    {
        // 转换为UTF-8字节
        byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);

        // 使用简单的哈希混淆
        byte[] hashedBytes = HashBytes(inputBytes);

        // 转换为十六进制
        var sb = new System.Text.StringBuilder(inputBytes.Length * 2);
        // x2 pads each byte to exactly two lowercase digits, e.g. 'A' is 0x41, 0x41 ^ 0x5A is
        // 0x1B, and it is written as "1b"; this fixed width is what lets FromEnhancedHexString
        // split the text every two characters.
        foreach (byte b in hashedBytes)
        {
            sb.AppendFormat("{0:x2}", b);
        }

        return sb.ToString();
    }

    // 从加强版十六进制编码恢复字符串
    public static string FromEnhancedHexString(string hex)
    {
        // A null hex throws on Length and an empty one yields an empty string; an odd length makes
        // the last Substring(i, 2) run past the end and throw, and any non-hex pair makes
        // Convert.ToByte throw, so the input must come from ToEnhancedHexString.
        int numberChars = hex.Length;
        byte[] hashedBytes = new byte[numberChars / 2];

        for (int i = 0; i < numberChars; i += 2)
        {
            hashedBytes[i / 2] = System.Convert.ToByte(hex.Substring(i, 2), 16);
        }

        // 反混淆
        byte[] originalBytes = UnhashBytes(hashedBytes);
        // Decodes as UTF-8 to match the encoding step; byte runs that are not valid UTF-8 come
        // back as replacement characters rather than raising an error.
        return System.Text.Encoding.UTF8.GetString(originalBytes);
    }

    // 简单的哈希混淆函数
    private static byte[] HashBytes(byte[] bytes)
    {
        // The output has the same length as the input, and each byte depends only on the byte at
        // the same index, so this is a one-to-one byte substitution.
        byte[] result = new byte[bytes.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            // 使用XOR进行简单混淆
            // 这里使用一个固定的种子值，实际应用中可以更复杂
            result[i] = (byte)(bytes[i] ^ 0x5A);
        }
        return result;
    }

    // 简单的反混淆函数
    private static byte[] UnhashBytes(byte[] hashedBytes)
    {
        byte[] result = new byte[hashedBytes.Length];
        for (int i = 0; i < hashedBytes.Length; i++)
        {
            // XOR with the same constant undoes HashBytes because x ^ k ^ k equals x; the two
            // methods must keep the same constant or decoding returns different bytes.
            result[i] = (byte)(hashedBytes[i] ^ 0x5A);
        }
        return result;
    }


}
