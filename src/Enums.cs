//Baby 必须排第一：Player_正常移动 用 default(Enum_交互类型) 查找小孩
public enum Enum_交互类型 { Baby, DDGBaby, Prop, 场景普通物品, Bed, 道具柜 }

/// <summary>
/// Each value keys one row of the default child data; GameManager turns those rows into its
/// state-to-data dictionary.
/// </summary>
public enum Enum_BabyState
{
    睡得香, 精力足, 装睡, 打呼噜,
    乖巧, 委屈, 碎嘴, 有点困, 寂寞, 馋了,
    K歌王, 哭闹, 大笑, 贪玩, 捣蛋,
    小新睡觉, 小新躁动, 小新兴奋,
    坤坤睡觉, 坤坤躁动, 坤坤兴奋,
    紫色三角头, 紫角头_站立, 紫角头_移动, 紫角头_出拳, 紫角头_受击, 紫角头_追击玩家, 紫角头_攻击玩家, 紫角头_倒地, 紫角头_睡觉
}

public enum Enum_BabyType { 普通小孩, 小新, 坤坤, 紫色三角头 }

public enum Enum_影响类型 { 全场, 上中下, 左中右, 上下左右中, 九宫格 }

public enum Enum_助教State { 站立, 移动, 哄睡, 被惊吓 }

/// <summary>
/// PlayerFSM registers all nine values, so ChangeState finds each of them; a value added here also
/// needs a state there.
/// </summary>
public enum Enum_PlayerState { 正常移动, 手持移动, 哄睡, 出拳, 家长咨询, 硬控, 滑板, 狮吼功, 给小新换床单 }

public enum Enum_游戏结束 { 安静结束, 失败 }
