/*
 * Drives the 坤坤 baby as a three-state machine keyed on 困意值: sleep at 80 and above, restless from
 * 40, and excited below 40. F_初始化被子头像等 must run first, because it builds the state table and
 * enters the first state. Each unpaused frame runs the current state and then a purity timer. That
 * timer makes the baby a purity source on the PlayerMediator once it has stayed awake for _黑化Time
 * seconds. Influence from other babies or the environment leaves its 困意值 unchanged.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BabyFSM_坤坤 : BabyFSMBase
{
    //---------------动画表现---------------------------------
    public Animator  _Animator;
    public SpriteRenderer _坤被_SR_1;
    public SpriteRenderer _坤被_SR_2;

    /// <summary>
    /// Seconds awake since the last entry into 坤坤睡觉; it only grows while _is纯度源 is false.
    /// </summary>
    float _黑化Timer;
    bool _is纯度源;
    public float _黑化Time = 5;

    public override Enum_BabyType _BabyType => Enum_BabyType.坤坤;
    public override bool _能否安抚
    { 
        get 
        {
            if (_困意值 >= 80) return false;
            
            return true;
        }
    }
    public override bool _能被拿起
    {
        get 
        {
            return false;
        }
    }

    //--------------------私有辅助变量--------------------------
    public C_篮球 _篮球Prefab;
    public AudioClip _AudioC_唱跳rap篮球;
    public Coroutine _继续行为;
    public Enum_BabyState _暂停行为前状态;
    public override void F_初始化被子头像等(C_Bed_被子和家长图集 bed_Asset, C_Baby_头像和捣蛋图集  baby_Asset,float 初始困意值)
    {
        Dictionary<Enum_BabyState, BabyData> _BabyStatesData = GameManager.Instance._Dict_BabyState_Data;
        _mBed = GetComponentInParent<BedBase>();
        states = new Dictionary<Enum_BabyState, BabyStateBase>
        {
            { Enum_BabyState.坤坤睡觉, new BabyState_坤坤_睡觉(this, _BabyStatesData[Enum_BabyState.坤坤睡觉]) },
            { Enum_BabyState.坤坤躁动, new BabyState_坤坤_躁动(this, _BabyStatesData[Enum_BabyState.坤坤躁动]) },
            { Enum_BabyState.坤坤兴奋, new BabyState_坤坤_兴奋(this, _BabyStatesData[Enum_BabyState.坤坤兴奋]) },

        };
        _困意值 = 初始困意值;
        OnStateChange += F_状态变化时影响玩家纯度;
        F_根据困意值切换状态(_困意值, false);
       
        _小孩困意值UI.SetActive(GameManager.Instance._困意值保持开启);
    }
    protected override void OnUpdate()
    {
        // While paused, and during the random delay before resuming, neither the state logic nor
        // the purity timer advances.
        if(_被暂停行为) return;

        currState?.OnUpdate();
        OnUpdateAfter();
    }
    public override void F_暂停行为()
    {
        _Animator.speed = 0;
        _被暂停行为 = true;
        _暂停行为前状态 = currStateName;
        // Cancels a pending resume, so a pause issued during the delay is not undone by it.
        if (_继续行为 != null)
        {
            StopCoroutine(_继续行为);
            _继续行为 = null;
        }
        currState?.F_暂停行为();
    }
    public override void F_继续行为()
    {
        if (!_被暂停行为) return; //如果没有被暂停行为则不执行
        _Animator.speed = 1;
        _继续行为 =  StartCoroutine(F协程_0_2_延迟());
    }

    IEnumerator F协程_0_2_延迟()
    {
        // _被暂停行为 stays true until the random 0.5–2.5 s wait ends, which keeps OnUpdate idle
        // meanwhile.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
        var targetStateName = F_返回该困意值的状态(_m困意值);
        // If the recorded state is still current, it is resumed and the base re-sends its emotes;
        // otherwise the state for _m困意值 is entered.
        if(_暂停行为前状态 == currStateName)
        {
            currState?.F_继续行为();
        }
        else
        {
            
            ChangeState(targetStateName);
        }
        _被暂停行为 = false;
        _继续行为 = null;
    }
    public override void F_根据困意值切换状态(float 困意值, bool 需要屏蔽当前状态阶段)
    {
        var targetStateName = F_返回该困意值的状态(_m困意值);
        // Per-frame checks pass true to avoid re-entering the active state; init passes false, so
        // ChangeState runs unconditionally.
        if (需要屏蔽当前状态阶段 && targetStateName == currStateName) return;
        ChangeState(targetStateName);
    }

    public Enum_BabyState F_返回该困意值的状态(float 困意值)
    {
        // Example: 65 fails the first test and returns 坤坤躁动; 39.9 returns 坤坤兴奋.
        if (困意值 >= 80) return Enum_BabyState.坤坤睡觉;
        if (困意值 >= 40) return Enum_BabyState.坤坤躁动;
        return Enum_BabyState.坤坤兴奋;

    }
    public override void F_被其他小孩影响困意值(BabyFSMBase baby, float val, Action action = null)
    {
    }
    public override void F_被环境影响困意值(float val)
    {

    }

    void F_状态变化时影响玩家纯度(Enum_BabyState oldStateName, Enum_BabyState newStateName)
    {
      
        // Falling asleep clears the awake timer and withdraws the purity source if one was added.
        if (newStateName == Enum_BabyState.坤坤睡觉)
        {
            _黑化Timer = 0;
            if(_is纯度源)
            {
                _is纯度源 = false;
                MonoSingleton_Common<PlayerMediator>.Instance.F_减少纯度源();
                Debug.LogWarning("神秘的黑子力量褪去了！");
            }
            
        }
    }

    protected void OnUpdateAfter()
    {  
        // Counting stops once the baby is a source, so F_增加纯度源 fires once per awake stretch. For
        // example, with _黑化Time 5 it fires on the frame the total reaches 5 s.
        if(currStateName != Enum_BabyState.坤坤睡觉 && _is纯度源 == false)
        {
            _黑化Timer += Time.deltaTime;
            if (_黑化Timer >= _黑化Time)
            {
                _is纯度源 = true;
                MonoSingleton_Common<PlayerMediator>.Instance.F_增加纯度源();
                Debug.LogWarning("坏了，被神秘的黑子力量影响了！");
            }
        }
    }
}
