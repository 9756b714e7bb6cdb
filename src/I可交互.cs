/*
 * Something the player can find by type and pick up, drop, shake or use; every action has an empty
 * default body, so implementers override only what they need.
 */
using UnityEngine;

/// <summary>
/// 玩家可以交互的对象；行为默认什么都不做
/// </summary>
public interface I可交互
{
    Enum_交互类型 _交互类型 { get; }
    Transform _Tsf { get; }
    bool _能被拿起 { get; }
    void F_颤动() { }
    void F_被拿起(Transform 被拿起到Tsf) { }
    void F_被丢下(Vector2 dir) { }
    void F_被使用(BabyFSM_Commod bc) { }
}
