/*
 * Restless state of 小新: loops the 扭屁股 audio and animation while active and lowers nearby babies'
 * 困意值 at the BabyData interval.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BabyState_小新_躁动 : BabyStateBase
{
    protected BabyFSM_小新 _mBaby;
    public BabyState_小新_躁动(BabyFSM_小新 babyFSM, BabyData babyData) : base(babyFSM, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/委屈气泡");
        _mBaby = babyFSM;
    }
    public override void F_状态中行为()
    {
        F_每y秒影响其他小孩x困意值();
    }
    public override void OnEnter()
    {
        base.OnEnter();
        _mBaby._Animator.Play("扭屁股");
        // Plays the looping clip assigned in F_初始化被子头像等.
        _mBaby._AudioS.Play();
    }
    public override void OnExit()
    {
        base.OnExit();
        _mBaby._AudioS.Stop();
    }
}
