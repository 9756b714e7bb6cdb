/*
 * Builds the built-in data as runtime ScriptableObjects: one row of child data per state, the
 * other tuning values, and eight levels with only the first unlocked. Each factory returns a fresh
 * asset created in memory, filled from the literal tables below.
 */
using System.Collections.Generic;
using UnityEngine;
using static Enum_影响类型;

/// <summary>
/// 游戏自带的默认数据：小孩各状态、其他数值、8 个关卡
/// </summary>
public static class My默认数据
{
    /// <summary>
    /// BabyData(权重, 自身每秒困意值下降, 影响类型, 单次影响的值, 多少秒影响一次, 被他人负面影响倍数, 被环境负面影响倍数, 正面影响倍数, 移动速度)
    /// 贪玩、馋了、坤坤兴奋：单次影响的值/多少秒影响一次 = 两次丢东西间隔的最小/最大秒数；
    /// 捣蛋：多少秒影响一次 = 每次躲床下后抖床的概率，移动速度 = 爬行速度；寂寞自己算影响值
    /// </summary>
    public static MyBabyDataSO F_创建MyBabyDataSO()
    {
        MyBabyDataSO so = ScriptableObject.CreateInstance<MyBabyDataSO>();
        // The special children's states all have weight 0, unlike the ordinary states; each state
        // appears once, since GameManager keys its dictionary by state and a repeated state would
        // overwrite the earlier row.
        so._BabyState_BabyData = new List<C_BabyState_Data>()
        {
            //睡眠阶段
            F_数据(Enum_BabyState.睡得香, new BabyData(40, 0.3f, 上下左右中, 0, 0, 0.5f, 0.5f, 1, 1)),
            F_数据(Enum_BabyState.精力足, new BabyData(20, 1f, 上下左右中, 0, 0, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.装睡, new BabyData(15, 0.5f, 上下左右中, 0, 0, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.打呼噜, new BabyData(25, 0.3f, 上下左右中, 2, 5, 0.5f, 0.5f, 1, 1)),
            //躁动阶段
            F_数据(Enum_BabyState.乖巧, new BabyData(25, 0.5f, 上下左右中, 0, 0, 1, 1, 1.2f, 1)),
            F_数据(Enum_BabyState.委屈, new BabyData(20, 0.8f, 上下左右中, 0, 0, 1.2f, 1, 0.8f, 1)),
            F_数据(Enum_BabyState.碎嘴, new BabyData(15, 0.8f, 左中右, 2, 4, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.有点困, new BabyData(20, 0.3f, 上下左右中, 0, 0, 1, 1, 1.5f, 1)),
            F_数据(Enum_BabyState.寂寞, new BabyData(10, 0.8f, 上下左右中, 0, 5, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.馋了, new BabyData(10, 0.8f, 上下左右中, 4, 7, 1, 1, 1, 1)),
            //兴奋阶段
            F_数据(Enum_BabyState.K歌王, new BabyData(25, 1.2f, 九宫格, 3, 4, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.哭闹, new BabyData(25, 1.5f, 上下左右中, 2, 3, 1.2f, 1.2f, 0.8f, 1)),
            F_数据(Enum_BabyState.大笑, new BabyData(20, 1f, 上下左右中, 3, 0, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.贪玩, new BabyData(20, 1f, 上下左右中, 4, 7, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.捣蛋, new BabyData(8, 1f, 上下左右中, 10, 0.5f, 0, 1, 1, 1.5f)),
            //小新
            F_数据(Enum_BabyState.小新睡觉, new BabyData(0, 0.3f, 上下左右中, 0, 0, 0.5f, 0.5f, 1, 1)),
            F_数据(Enum_BabyState.小新躁动, new BabyData(0, 0.6f, 左中右, 2, 4, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.小新兴奋, new BabyData(0, 1f, 上下左右中, 3, 4, 1, 1, 1, 1)),
            //坤坤
            F_数据(Enum_BabyState.坤坤睡觉, new BabyData(0, 0.3f, 上下左右中, 0, 0, 0.5f, 0.5f, 1, 1)),
            F_数据(Enum_BabyState.坤坤躁动, new BabyData(0, 0.6f, 上下左右中, 2, 4, 1, 1, 1, 1)),
            F_数据(Enum_BabyState.坤坤兴奋, new BabyData(0, 1f, 上下左右中, 4, 7, 1, 1, 1, 1)),
            //紫色三角头：只用到移动速度（追击玩家）
            F_数据(Enum_BabyState.紫色三角头, new BabyData(0, 0, 上下左右中, 0, 0, 1, 1, 1, 1.5f)),
        };
        return so;
    }

    static C_BabyState_Data F_数据(Enum_BabyState state, BabyData data)
    {
        return new C_BabyState_Data() { _babyState = state, _BabyData = data };
    }

    public static My其他数据SO F_创建My其他数据SO()
    {
        My其他数据SO so = ScriptableObject.CreateInstance<My其他数据SO>();
        // Every argument is a plain number passed by position, so a swapped pair still compiles;
        // keep the order in line with the labels beside each group.
        so.F_Init_My其他数据SO(
            3, 15,          //幼师 移动速度、安抚速度每秒
            1.5f, 10,       //助教 移动速度、安抚速度每秒
            5,              //零食类 销毁时减少周围小孩困意值
            1.5f,           //乐高 对玩家控制时间
            3,              //电动警车 拐角时减少对位小孩困意值
            0.5f,           //装修日 减少所有小孩困意值每秒
            10, 15, 2, 10,  //家长咨询日 来电间隔X、Y，对玩家控制时间，操作时间
            5,              //家长助教日 减少周围小孩困意值
            3, 2, 6, 10, 50,//幼儿园开放日 家长观察的时间，观察多久没满足下限就不满意，两个家长来的间隔X、Y，满意的下限
            25, 10, 20,     //幼师 对紫角头的伤害，狮吼功初始CD，狮吼功CD
            0.7f, 0.4f, 0.1f//小星星1~3 百分比位置
        );
        return so;
    }

    /// <summary>
    /// C_Level_Data(本局游戏时长, 初始困意值, 疲惫值失败值, 总困意值百分比低于x开始累计疲惫值, 疲惫值增长下限, 总困意值百分比每低于限制5点多加x疲惫值)
    /// 只解锁第一关，MySceneManager 再按存档覆盖
    /// </summary>
    public static MyLevelDataSO F_创建MyLevelDataSO()
    {
        MyLevelDataSO so = ScriptableObject.CreateInstance<MyLevelDataSO>();
        // First row: 90 s long, start sleepiness 75, fail at fatigue 120, fatigue begins below 55
        // % at 0.5 per second plus 0.25 per 5 points under. Later rows raise the threshold from 60
        // to 70 and lower the starting sleepiness.
        so._Level_Data = new List<C_Level_Data>()
        {
            new C_Level_Data(90, 75, 120, 55, 0.5f, 0.25f),
            new C_Level_Data(120, 70, 100, 60, 1, 0.5f),
            new C_Level_Data(120, 70, 100, 60, 1, 0.5f),
            new C_Level_Data(120, 70, 100, 62, 1, 0.5f),
            new C_Level_Data(120, 68, 100, 65, 1, 0.5f),
            new C_Level_Data(120, 68, 100, 65, 1, 0.5f),
            new C_Level_Data(120, 65, 100, 68, 1, 0.5f),
            new C_Level_Data(120, 65, 100, 70, 1, 0.5f),
        };
        // One unlock flag per level, so the two lists stay the same length; only index 0 starts
        // unlocked.
        so._关卡信息 = new bool[so._Level_Data.Count];
        so._关卡信息[0] = true;
        return so;
    }
}
