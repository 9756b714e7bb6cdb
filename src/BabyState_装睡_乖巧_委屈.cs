/*
 * Three baby states. Fake sleep polls for a nearby player every 3 s and resets the baby's
 * sleepiness when no player is near. The obedient and wronged states only set their bubble
 * prefabs.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 装睡状态，每 3 秒检测一次，如果附近没有玩家，困意值回到 79
/// </summary>
public class BabyState_装睡 : BabyStateBase
{
    public BabyState_装睡(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/装睡气泡");
    }

    public override void F_状态中行为()
    {
        // The timer grows before the check, and the leftover past 3 s is kept for the next cycle.
        _状态中行为timer += Time.deltaTime;
        if (_状态中行为timer >= 3)
        {
            _状态中行为timer -= 3;
            // The check looks for any collider on the Player layer within 1.5 units of the baby.
            if (Physics2D.OverlapCircle(_mBaby.transform.position, 1.5f, 1 << LayerMask.NameToLayer("Player")) == null)
            {
                _mBaby._困意值 = 79;
            }
        }
    }
}

/// <summary>
/// 乖巧状态
/// </summary>
public class BabyState_乖巧 : BabyStateBase
{
    public BabyState_乖巧(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/乖巧气泡");
    }
}
/// <summary>
/// 委屈状态
/// </summary>
public class BabyState_委屈 : BabyStateBase
{
    public BabyState_委屈(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/委屈气泡");
    }
}
