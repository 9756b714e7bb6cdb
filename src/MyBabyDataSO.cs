/*
 * Holds the tunable numbers for each child. MyBabyDataSO is a ScriptableObject asset whose list
 * pairs a state value with a BabyData record. The two sprite classes each group one sprite with a
 * list of sprites so they can be assigned in the inspector. BabyData keeps every number in a
 * private serialized field and exposes it only through a getter, so code that reads the asset
 * cannot change a value at run time.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static BabyData;


[System.Serializable]
public class C_Bed_被子和家长图集
{
    public Sprite _Sprite_被子;
    public List<Sprite> _家长图集;
}

[System.Serializable]
public class C_Baby_头像和捣蛋图集
{
    public Sprite _Sprite_头像;
    public List<Sprite> _捣蛋图集;
}

public class MyBabyDataSO : ScriptableObject
{
    public List<C_BabyState_Data> _BabyState_BabyData;//设置每个小孩每次转换状态后BabyData的数据

}




[System.Serializable]
public class C_BabyState_Data
{
    public Enum_BabyState _babyState;
    /// <summary>
    /// Each entry pairs one state with the data to use after switching to it; nothing here stops
    /// two entries from naming the same state, so lookups must decide which match wins.
    /// </summary>
    public BabyData _BabyData;
}


[System.Serializable]
public class BabyData{
    /// <summary>
    /// Assigns all nine fields in parameter order, so a caller passing arguments by position must
    /// follow that order; the inline defaults below apply only to instances not built through this
    /// constructor, because every field is overwritten here.
    /// </summary>
    public BabyData(float m权重,float m自身每秒困意值下降,Enum_影响类型 mEnum_影响类型,float m单次影响的值,float m多少秒影响一次,float m被他人负面影响倍数,float m被环境负面影响倍数,float m正面影响倍数,float m移动速度)
    {
        _m权重=m权重;
        _m自身每秒困意值下降=m自身每秒困意值下降;
        _mEnum_影响类型=mEnum_影响类型;
        _m单次影响的值=m单次影响的值;
        _m多少秒影响一次=m多少秒影响一次;
        _m被他人负面影响倍数=m被他人负面影响倍数;
        _m被环境负面影响倍数=m被环境负面影响倍数;
        _m正面影响倍数=m正面影响倍数;
        _m移动速度=m移动速度;
    }
[SerializeField] float _m权重 = 100;//用于决定自身下一个状态会是什么
[SerializeField] public float _权重 { get {  return _m权重; } }

[SerializeField] float _m自身每秒困意值下降 = 1;//小孩自身每秒困意值下降速度
[SerializeField] public float _自身每秒困意值下降 { get { return _m自身每秒困意值下降; } }

[SerializeField] Enum_影响类型 _mEnum_影响类型 = Enum_影响类型.上下左右中;//影响其他小孩伙伴困意值，可以是上下左右中上下左右中，随机四个按方向，或上下左右每个方向各自单独作用，用于减少其他小孩困意值，（玩明日方舟逆熵岸那关）
[SerializeField] public Enum_影响类型 enum_影响类型 { get { return _mEnum_影响类型; } }

[SerializeField] float _m单次影响的值 = 1;//影响其他小孩伙伴困意值，用于减少其他小孩困意值，每次影响的数值大小
[SerializeField] public float _单次影响的值 { get { return _m单次影响的值; } }

[SerializeField] float _m多少秒影响一次 = 5;//影响其他小孩伙伴困意值，每x秒影响一次
[SerializeField] public float _多少秒影响一次 { get { return _m多少秒影响一次; } }

[SerializeField] float _m被他人负面影响倍数 = 1;//他会受到负面影响的倍数，暗示他可以爱加塞，（0-5，0表示他免疫负面影响，5表示他很差）（玩明日方舟逆熵岸那关、梦中的九嶷）
[SerializeField] public float _被他人负面影响倍数 { get { return _m被他人负面影响倍数; } }

[SerializeField] float _m被环境负面影响倍数 = 1;//他会受到负面影响的倍数，暗示他自制力强能稳住，（0-5，0表示他免疫负面影响，5表示他很差）（玩明日方舟逆熵岸那关、梦中的九嶷）
[SerializeField] public float _被环境负面影响倍数 { get { return _m被环境负面影响倍数; } }

[SerializeField] float _m正面影响倍数 = 1;//他会受到正面影响的倍数，（0-5，0不受正面影响倍数无法响应正面影响，5表示对正面影响很敏感）（玩明日方舟逆熵岸那关、梦中的九嶷）
[SerializeField] public float _正面影响倍数 { get { return _m正面影响倍数; } }

[SerializeField] float _m移动速度 = 1;//小孩的移动速度//一般是0.5倍~1.5倍之间
[SerializeField] public float _移动速度 { get { return _m移动速度; } }

}
