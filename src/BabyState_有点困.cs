/*
 * Slightly sleepy state that only sets its bubble prefab and inherits all behaviour from
 * BabyStateBase.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 有点困，没有任何影响其他人的状态
/// </summary>
public class BabyState_有点困 : BabyStateBase
{
    public BabyState_有点困(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/有点困气泡");
    }
}
