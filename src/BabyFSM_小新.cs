/*
 * Drives the 小新 baby, using 困意值 bands at 80 and 40 to choose between sleep, restless and excited
 * states. On top of that it keeps a bedwetting flag that blocks soothing. F_换床单 lifts the baby
 * onto the player, pauses it and clears that flag. F_换床单结束 then puts the baby back and starts the
 * delayed resume. Influence from other babies or the environment is handed to the current state.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BabyFSM_小新 : BabyFSMBase
{
    [Header("煞笔小新")]
    //---------------动画表现---------------------------------
    public Animator _Animator;
    //---------------被触碰到会停止尿床-----------------------
    public bool _尿床状态;

    //我的小新-------------------------------------------------
    public override Enum_BabyType _BabyType  => Enum_BabyType.小新;
    public override bool _能否安抚
    {
        get
        {
            // Set by the sleep state when it wets the bed; cleared only in F_换床单.
            if (_尿床状态) return false;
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
    public AudioClip _AudioC_扭屁股;
    public AudioClip _AudioC_搭讪大姐姐;
    public Coroutine _继续行为;
    public Enum_BabyState _暂停行为前状态;
    /// <summary>
    /// Saved by F_换床单 and restored by F_换床单结束, so the two must be called in that order.
    /// </summary>
    Transform _Tsf_进入状态行为前床位;
    int _进入状态行为前SortingOrder;
    public override void F_初始化被子头像等(C_Bed_被子和家长图集 bed_Asset, C_Baby_头像和捣蛋图集 baby_Asset, float 初始困意值)
    {
        // Looping clip that the restless state starts on entry and stops on exit.
        _AudioS.clip = _AudioC_扭屁股;
        _AudioS.loop = true;
        _mBed = GetComponentInParent<BedBase>();
        Dictionary<Enum_BabyState, BabyData> _BabyStatesData = GameManager.Instance._Dict_BabyState_Data;

        states = new Dictionary<Enum_BabyState, BabyStateBase>
        {
            { Enum_BabyState.小新睡觉, new BabyState_小新_睡觉(this, _BabyStatesData[Enum_BabyState.小新睡觉]) },
            { Enum_BabyState.小新躁动, new BabyState_小新_躁动(this, _BabyStatesData[Enum_BabyState.小新躁动]) },
            { Enum_BabyState.小新兴奋, new BabyState_小新_兴奋(this, _BabyStatesData[Enum_BabyState.小新兴奋]) },
        };
        _困意值 = 初始困意值;
        F_根据困意值切换状态(_困意值, false);
    
        _小孩困意值UI.SetActive(GameManager.Instance._困意值保持开启);
       
    }
    protected override void OnUpdate()
    {
        // Paused or waiting out the resume delay: the current state is not updated.
        if (_被暂停行为) return;
        currState?.OnUpdate();
    }
    public override void F_根据困意值切换状态(float 困意值, bool 需要屏蔽当前状态阶段)
    {
        var targetStateName = F_返回该困意值的状态(_m困意值);
        if (需要屏蔽当前状态阶段 && targetStateName == currStateName) return;
        ChangeState(targetStateName);
    }

    public Enum_BabyState F_返回该困意值的状态(float 困意值)
    {
        if (困意值 >= 80) return Enum_BabyState.小新睡觉;
        if (困意值 >= 40) return Enum_BabyState.小新躁动;
        return Enum_BabyState.小新兴奋;

    }
    public override void F_暂停行为()
    {
        _Animator.speed = 0;
        _被暂停行为 = true;
        _暂停行为前状态 = currStateName;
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
        _继续行为 = StartCoroutine(F协程_0_2_延迟());
    }

    IEnumerator F协程_0_2_延迟()
    {
        // Random 0.5–2.5 s delay; the baby counts as paused until it ends.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.5f));
        var targetStateName = F_返回该困意值的状态(_m困意值);
        // Resumes the recorded state if it is still current, otherwise enters the state for _m困意值.
        if (_暂停行为前状态 == currStateName)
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
    public override void F_被其他小孩影响困意值(BabyFSMBase baby, float val, Action action = null)
    {
        // Influence sent by itself is dropped; otherwise the optional callback runs first, then
        // the current state subtracts val times its multiplier.
        if (baby == this) return;
        if(action != null)
        {
            action();
        }
        currState.F_被其他小孩影响困意值(val);
    }
    public override void F_被环境影响困意值(float val)
    {
        currState.F_被环境影响困意值(val);
    }
    
    public void F_换床单(Transform player)
    {
        //修改显示层级和位置
        _Tsf_进入状态行为前床位 = transform.parent;
        _进入状态行为前SortingOrder = _SR_身体.sortingOrder;
        // Order 11 draws the body above its bed while carried; kinematic with zero velocity keeps
        // physics from pulling it off the player.
        _SR_身体.sortingOrder = 11;
        _rb2D.bodyType = RigidbodyType2D.Kinematic;
        _rb2D.velocity = Vector2.zero;
        transform.parent = player;
        transform.localEulerAngles = Vector3.zero;
        transform.localPosition = Vector2.zero;
        transform.localScale = Vector3.one;
        // Mirrors the body sprite horizontally while it is held.
        _SR_身体.transform.localScale = new Vector3(-1f, 1f, 1f);

        //暂停并停止状态
        F_暂停行为();
        currState?.F_被拿起();

        _尿床状态 = false;
    }
    public void F_换床单结束()
    {
        transform.parent = _Tsf_进入状态行为前床位;
        transform.localPosition = Vector2.zero;
        transform.localScale = Vector2.one;
        _SR_身体.transform.localScale = Vector2.one;
        _SR_身体.sortingOrder = _进入状态行为前SortingOrder;
        // Restarts the sleep animation; F_继续行为 then resumes behavior after its random delay.
        _Animator.Play("睡觉");
        F_继续行为();
    }
}
