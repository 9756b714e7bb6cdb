/*
 * Peckish state. It drops a random snack-litter obstacle on a random timer and bobs the baby down
 * and up forever while a chewing clip plays. Pause and resume freeze and restart both. Exit kills
 * the bob and snaps the baby back to its bed's origin.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 馋了状态，每隔一段随机时间丢出一个零食垃圾，并播放啃食动画
/// </summary>
public class BabyState_馋了 : BabyStateBase
{
    public BabyFSM_Commod _mBaby = null;
    private List<C_障碍物> _垃圾Prefabs = null;
    public BabyState_馋了(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _垃圾Prefabs = GameManager.Instance._MyAssets._馋了集合;
        _表情1Prefab = Resources.Load<GameObject>("表情/馋了");
        _mBaby = mBaby;
    }

    public override void F_进入状态行为()
    {
        // The integer range gives a first drop after 3 or 4 s.
        _状态中行为timer = Random.Range(3, 5);
    }

    public override void F_状态中行为()
    {
        _状态中行为timer -= Time.deltaTime;
        if (_状态中行为timer <= 0)
        {
            // Later drops come between BabyData's _单次影响的值 and _多少秒影响一次 seconds.
            _状态中行为timer = Random.Range(_mBabyData._单次影响的值, _mBabyData._多少秒影响一次);
            F_丢出障碍物(_mBaby.transform.position, _垃圾Prefabs[Random.Range(0, _垃圾Prefabs.Count)]);
        }
    }

    Tween _啃食动画 = null;

    public override void F_暂停行为()
    {
        base.F_暂停行为();
        _啃食动画?.Pause();
        // Pausing rather than stopping the audio lets Play resume the clip where it left off.
        _mBaby._AudioS.Pause();
    }

    public override void F_继续行为()
    {
        base.F_继续行为();
        _啃食动画?.Play();
        _mBaby._AudioS.Play();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // The bob dips 0.12 units over 0.2 s and yoyos back, looping without end.
        _啃食动画 = _mBaby.transform.DOMoveY(_mBaby.transform.position.y - 0.12f, 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        _mBaby._AudioS.clip = _mBaby._AudioC_小孩状态_馋了_吃零食;
        _mBaby._AudioS.Play();
    }

    public override void OnExit()
    {
        base.OnExit();
        _mBaby._AudioS.Stop();
        // Killing the tween can leave the baby mid-dip, so the local position is reset right
        // after.
        _啃食动画.Kill();
        _mBaby.transform.localPosition = Vector2.zero;
    }
}
