/*
 * Lonely state. At a fixed interval it gathers the babies around its own bed, using the range kind
 * from BabyData, and hands them a sleepiness change computed from this baby's own sleepiness in
 * place of the base routine's fixed amount. A lonely clip plays on enter and on resume, and stops
 * on exit and on pause.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 寂寞，会每 y 秒，影响在一定范围内的小孩，范围根据 BabyData.enum_影响类型 决定
/// 效果为 (100 - 当前困意值) / 20
/// </summary>
public class BabyState_寂寞 : BabyStateBase
{
    public BabyFSM_Commod _mBaby = null;
    public BabyState_寂寞(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/寂寞气泡");
        _mBaby = mBaby;
    }

    public override void F_状态中行为()
    {
        F_每y秒影响其他小孩x困意值();
    }

    public override void F_每y秒影响其他小孩x困意值()
    {
        // An interval of 0.03 s or less switches the effect off entirely, rather than letting it
        // fire every frame.
        if (_mBabyData._多少秒影响一次 <= 0.03f)
        {
            return;
        }
        if (_状态中行为timer >= _mBabyData._多少秒影响一次)
        {
            // Subtracting the interval instead of zeroing the timer keeps any overshoot, so ticks
            // stay one interval apart on average.
            _状态中行为timer -= _mBabyData._多少秒影响一次;

            List<BabyFSMBase> fSMBases = F_得到影响范围内的所有小孩(_mBabyData.enum_影响类型, _mBaby._mBed._ID);
            // Wider-awake babies spread more. Sleepiness 60 gives (100 - 60) / 20 = 2 per tick,
            // and sleepiness 100 gives 0.
            F_对传入的小孩小孩造困意值影响(fSMBases, (100 - _mBaby._困意值) / 20);
        }
        _状态中行为timer += Time.deltaTime;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _mBaby._AudioS.clip = _mBaby._AudioC_小孩状态_寂寞;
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
