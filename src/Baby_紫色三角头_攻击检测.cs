/*
 * The punch trigger. F_设置方向 places it 0.8 units from its parent along the given direction. A
 * player whose current state can be attacked is stunned for 1.5 s, and _攻击命中回调 fires.
 */
using System;
using UnityEngine;

/// <summary>
/// 紫头出拳判定（触发器子物体，只在出拳时开启）：打中能被攻击的玩家时使其硬控
/// </summary>
public class Baby_紫色三角头_攻击检测 : MonoBehaviour
{
    public float _前方距离 = 0.8f;
    public float _硬控时长 = 1.5f;
    public event Action _攻击命中回调;

    public void F_设置方向(Vector2 dir)
    {
        transform.localPosition = dir.normalized * _前方距离;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerFSM player = collision.GetComponentInParent<PlayerFSM>();
        if (player == null || player.currState == null || !player.currState._能否被攻击)
            return;
        Debug.Log("紫色三角头打中玩家");
        player.F_碰到障碍物(Enum_障碍物类型.明显, _硬控时长);
        _攻击命中回调?.Invoke();
    }
}
