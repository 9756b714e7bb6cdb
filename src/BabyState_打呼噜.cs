/*
 * Snoring state. It reuses the base periodic influence on nearby babies. On enter it plays the
 * snore clip and starts an endless shake of the bed the baby is parented to. Pause and resume
 * freeze and restart both the shake and the sound, and exit kills the shake.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 打呼噜，会每 y 秒影响一定范围内的小孩 x 点困意值
/// 打呼噜时会在 parent 上产生抖动
/// </summary>
public class BabyState_打呼噜 : BabyStateBase
{
    public BabyFSM_Commod _mBaby = null;
    public BabyState_打呼噜(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/打呼噜");
        _mBaby = mBaby;
    }

    public override void F_状态中行为()
    {
        base.F_每y秒影响其他小孩x困意值();
    }

    Tween _打呼噜动画 = null;
    public override void OnEnter()
    {
        base.OnEnter();
        _mBaby._AudioS.clip = _mBaby._AudioC_小孩状态_打呼噜;
        _mBaby._AudioS.Play();
        // The shake lasts 1 s with strength 0.05 and loops forever (-1), so only the Kill in
        // OnExit ends it.
        _打呼噜动画 = _mBaby.transform.parent.DOShakePosition(1, new Vector2(0.05f, 0.05f), 10, 90, false, false).SetEase(Ease.Linear).SetLoops(-1);
    }


    public override void OnExit()
    {
        base.OnExit();
        _mBaby._AudioS.Stop();
        // This expects OnEnter to have run first and created the tween.
        _打呼噜动画.Kill();
    }

    public override void F_暂停行为()
    {
        base.F_暂停行为();
        // The null-conditional lets a pause arrive before OnEnter has built the tween.
        _打呼噜动画?.Pause();
        _mBaby._AudioS.Stop();
    }

    public override void F_继续行为()
    {
        base.F_继续行为();
        _打呼噜动画?.Play();
        _mBaby._AudioS.Play();
    }
}
