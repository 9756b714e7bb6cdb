using System;
using UnityEngine;

/// <summary>
/// 玩家（和助教）数据
/// </summary>
[Serializable]
public class PlayerData
{
    public float _移动速度;
    //刚体阻力
    public float _平滑度;
    //每y秒安抚x困意值
    public Vector2 _安抚速度x每时间y;
}
