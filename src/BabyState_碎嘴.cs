/*
 * Chatterbox state. Each frame it runs the base periodic influence on nearby babies. Its chatter
 * clip plays on enter and resume and stops on exit and pause.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 碎嘴状态，会每 y 秒，影响在一定范围内的小孩，x 点困意值
/// </summary>
public class BabyState_碎嘴 : BabyStateBase
{
    public BabyFSM_Commod _mBaby = null;
    public BabyState_碎嘴(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/碎嘴气泡");
        _mBaby = mBaby;
    }

    public override void F_状态中行为()
    {
        // The base routine applies BabyData's fixed values, unlike the lonely state's own
        // override.
        base.F_每y秒影响其他小孩x困意值();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _mBaby._AudioS.clip = _mBaby._AudioC_小孩状态_碎嘴;
        _mBaby._AudioS.Play();
    }

    public override void OnExit()
    {
        base.OnExit();
        _mBaby._AudioS.Stop();
    }

    public override void F_暂停行为()
    {
        base.F_暂停行为();
        _mBaby._AudioS.Stop();
    }

    public override void F_继续行为()
    {
        base.F_继续行为();
        _mBaby._AudioS.Play();
    }
}
