/*
 * Stores per-level settings: MyLevelDataSO holds a list of C_Level_Data records plus a separate
 * bool array, and each record keeps six numbers in private serialized fields behind read-only
 * getters, set in the inspector or through the constructor.
 */
using UnityEngine;

[System.Serializable]
public class C_Level_Data
{
    /// <summary>
    /// Copies the six arguments by position, replacing every inline default.
    /// </summary>
    public C_Level_Data(float m本局游戏时长, float m初始困意值, float m疲惫值失败值, float m总困意值百分比低于x开始累计疲惫值, float m疲惫值增长下限, float m总困意值百分比每低于限制5点多加x疲惫值)
    {
        _m本局游戏时长 = m本局游戏时长;
        _m初始困意值 = m初始困意值;
        _m疲惫值失败值 = m疲惫值失败值;
        _m总困意值百分比低于x开始累计疲惫值 = m总困意值百分比低于x开始累计疲惫值;
        _m疲惫值增长下限 = m疲惫值增长下限;
        _m总困意值百分比每低于限制5点多加x疲惫值 = m总困意值百分比每低于限制5点多加x疲惫值;
    }

    [SerializeField] float _m本局游戏时长 = 128;
    public float _本局游戏时长 { get { return _m本局游戏时长; } }
    [SerializeField] float _m初始困意值 = 70;
    public float _初始困意值 { get { return _m初始困意值; } }
    [SerializeField] float _m疲惫值失败值 = 198;
    public float _疲惫值失败值 { get { return _m疲惫值失败值; } }
    [SerializeField] float _m总困意值百分比低于x开始累计疲惫值 = 20;
    public float _总困意值百分比低于x开始累计疲惫值 { get { return _m总困意值百分比低于x开始累计疲惫值; } }
    [SerializeField] float _m疲惫值增长下限 = 1;
    public float _疲惫值增长下限 { get { return _m疲惫值增长下限; } }
    [SerializeField] float _m总困意值百分比每低于限制5点多加x疲惫值 = 0.5f;
    public float _总困意值百分比每低于限制5点多加x疲惫值 { get { return _m总困意值百分比每低于限制5点多加x疲惫值; } }
}


public class MyLevelDataSO : ScriptableObject
{
    public System.Collections.Generic.List<C_Level_Data> _Level_Data;
    /// <summary>
    /// Sized independently of _Level_Data, so nothing here keeps the two the same length or ties an
    /// index in one to the other.
    /// </summary>
    public bool[] _关卡信息;
}
