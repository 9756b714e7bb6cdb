/*
 * Sleep state of 小新: it wets the bed once 困意值 exceeds 98 and holds off state changes until that
 * animation has played.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BabyState_小新_睡觉 : BabyStateBase
{

    protected BabyFSM_小新 _mBaby;
    /// <summary>
    /// Never reset, so this state object wets the bed at most once.
    /// </summary>
    protected bool _已经尿过床;
    private bool _尿床中;
    private float _尿床Timer;
    public BabyState_小新_睡觉(BabyFSM_小新 babyFSM, BabyData babyData) : base(babyFSM, babyData)
    {
        _mBaby = babyFSM;
        _表情1Prefab = Resources.Load<GameObject>("表情/精力足");
        _已经尿过床 = false;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _mBaby._Animator.Play("睡觉");
    }

    /// <summary>
    /// Replaces the base update so that the band re-check is skipped while the bedwetting timer
    /// runs.
    /// </summary>
    public override void OnUpdate()
    {
        F_自身每秒困意值下降();
        F_状态中行为();

        if (_尿床中)
        {
            _尿床Timer -= Time.deltaTime;
            if (_尿床Timer <= 0)
            {
                _尿床中 = false;
            }
        }
        else
        {
            _mBaby.F_根据困意值切换状态(_mBaby._困意值, true);
        }
    }

    public override void F_状态中行为()
    {
        if (_已经尿过床 == false && _mBaby._困意值 > 98)
        {
            _已经尿过床 = true;
            Debug.LogError("小新尿床");
            GameManager.Instance.F_增加疲惫值(15);
            _mBaby._尿床状态 = true;
            
            _mBaby._Animator.Play("尿床");
            _尿床中 = true;
            // Fallback if layer 0 does not yet report the 尿床 clip, since Play applies on the
            // animator's next update; otherwise the clip length plus 0.2 s is used.
            _尿床Timer = 1.5f;
            var infos = _mBaby._Animator.GetCurrentAnimatorClipInfo(0);
            foreach (var info in infos)
            {
                if (info.clip.name == "尿床")
                {
                    _尿床Timer = info.clip.length+0.2f;
                    break;
                }
            }
        }
    }
}
