/*
 * Sound-asleep state that only sets its bubble prefab, with everything else inherited.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 睡得香，不会影响到其他小孩的状态
/// </summary>
public class BabyState_睡得香 : BabyStateBase
{
    public BabyState_睡得香(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/睡得香");
    }
}
