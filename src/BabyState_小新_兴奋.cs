/*
 * Excited state of 小新: while active it pulls the player toward the baby, plays its animation and
 * sound, attaches a heart effect to the player and lowers nearby babies' 困意值. Leaving the state
 * turns the pull off and removes the effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BabyState_小新_兴奋 : BabyStateBase
{
    protected BabyFSM_小新 _mBaby;

    private GameObject _冒爱心Prefab;
    private GameObject _冒爱心;
    public BabyState_小新_兴奋(BabyFSM_小新 babyFSM, BabyData babyData) : base(babyFSM, babyData)
    {
        _冒爱心Prefab = Resources.Load<GameObject>("表情/冒爱心");
        _mBaby = babyFSM;
    }
    public override void F_进入状态行为()
    {
        MonoSingleton_Common<PlayerMediator>.Instance.F_设置牵引点(_mBaby.transform.position, 0.2f);
        MonoSingleton_Common<PlayerMediator>.Instance._开启牵引 = true;
        _mBaby._Animator.Play("搭讪大姐姐");
        _mBaby._AudioS.PlayOneShot(_mBaby._AudioC_搭讪大姐姐);
        // Parented to the player so the hearts move with them.
        _冒爱心 =  GameObject.Instantiate(_冒爱心Prefab,  MonoSingleton_Common<PlayerMediator>.Instance._Player.transform);
    }
    public override void F_状态中行为()
    {
        F_每y秒影响其他小孩x困意值();
    }

    public override void OnExit()
    {
        base.OnExit();
        MonoSingleton_Common<PlayerMediator>.Instance._开启牵引 = false;
        if(_冒爱心 != null)
        {
            GameObject.Destroy(_冒爱心);
            _冒爱心 = null;
        }
    }

}
