/*
 * Raises _玩家进入范围 or _玩家离开范围 when a collider tagged Player, or one with a PlayerFSM on itself or a
 * parent, enters or leaves the trigger.
 */
using System;
using UnityEngine;

/// <summary>
/// 紫头视野范围（触发器子物体）：玩家进出时通知
/// </summary>
public class Baby_紫色三角头_视野范围 : MonoBehaviour
{
    public event Action _玩家进入范围;
    public event Action _玩家离开范围;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (F_是玩家(collision))
            _玩家进入范围?.Invoke();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (F_是玩家(collision))
            _玩家离开范围?.Invoke();
    }

    bool F_是玩家(Collider2D collision)
    {
        return collision.tag == "Player" || collision.GetComponentInParent<PlayerFSM>() != null;
    }
}
