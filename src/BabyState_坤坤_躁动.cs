/*
 * Restless state for 坤坤: shows the 表情/坤语 emote and lowers nearby babies' 困意值 at the BabyData
 * interval.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BabyState_坤坤_躁动 : BabyStateBase
{

    public BabyState_坤坤_躁动(BabyFSM_坤坤 babyFSM, BabyData babyData) : base(babyFSM, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/坤语");
    }
    public override void F_状态中行为()
    {
        F_每y秒影响其他小孩x困意值();
    }
    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void OnExit()
    {
        base.OnExit();
    }
}
