/*
 * Runs a baby of type 紫色三角头 as a state machine whose state classes read and write its public
 * fields. F_初始化被子头像等 detaches it from its bed slot, registers the states, enters 紫角头_站立 and hooks
 * the sight and hit-detection callbacks, which entering 紫角头_睡觉 unhooks. OnUpdate runs the chase
 * countdown before the current state's update, hits arrive through F_被攻击, and the pick-up, drop
 * and return overrides move it between the carrier, the scene root and the saved bed slot.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 紫头状态机
/// </summary>
public class BabyFSM_紫色三角头 : BabyFSMBase
{
    #region 字段
    public override Enum_BabyType _BabyType { get { return Enum_BabyType.紫色三角头; } }
    /// <summary>
    /// Set on entering 倒地 and cleared on leaving it; _能被拿起 reports it.
    /// </summary>
    [HideInInspector] public bool _m能被拿起;
    public override bool _能被拿起 { get { return _m能被拿起; } }

    public override bool _能否安抚 => false;
    public Animator _Animator;
    public Baby_紫色三角头_视野范围 _视野范围;
    public Baby_紫色三角头_攻击检测 _攻击检测;
    public ParticleSystem _PS_命中特效;
    [HideInInspector] public BedBase _目标床;
    [HideInInspector] public Vector2 _受击方向;

    [HideInInspector] public bool _能被攻击 = true;
    public Transform _目标点提示;

    int 进入状态行为前sortingOrder;
    /// <summary>
    /// _开始追击 turns true when the player is seen, and false once OnUpdate's countdown from _追击倒计时 (5
    /// s) expires with the player still out of sight.
    /// </summary>
    [HideInInspector] public bool _开始追击;
    bool _玩家在视野范围内;
    float _追击倒计时Timer;
    float _追击倒计时 = 5;
    public PlayerFSM _Player;
    Coroutine _继续行为;
    [HideInInspector] public GameObject _眩晕气泡Prefab;

    public BabyData _BabyData;
    public AudioSource _AudioS_紫色三角头音效;
    public AudioClip _AudioC_脚步声;
    public AudioClip _AudioC_小孩被打;
    public AudioClip _AudioC_蓄力;
    public AudioClip _AudioC_出拳;
    public AudioClip _AudioC_受击;
    public AudioClip _AudioC_晕倒;
    /// <summary>
    /// True for the duration carried by the 狮吼功 event; while true, F_暂停行为 also forces 站立.
    /// </summary>
    bool _是狮吼功;
    /// <summary>
    /// Kept so that a pick-up during a fall can stop the drop coroutine.
    /// </summary>
    public Coroutine _重力控制;
    #endregion

    public override void F_初始化被子头像等(C_Bed_被子和家长图集 bed_Asset, C_Baby_头像和捣蛋图集 baby_Asset, float 初始困意值 = 0) //必须要写
    {
        _AudioS.clip = _AudioC_脚步声;
        _AudioS.loop = true;
        _目标点提示 = Instantiate(Resources.Load<GameObject>("目标点")).transform;
        _目标点提示.parent = transform.parent;
        // Bed and slot are read while still parented; the baby then moves to the scene root until
        // F_被使用 parents it back to _Tsf_床位.
        _mBed = GetComponentInParent<BedBase>();
        _Tsf_床位 = this.transform.parent;
        this.transform.parent = null;
        _眩晕气泡Prefab = Resources.Load<GameObject>("表情/眩晕");

        _BabyData = GameManager.Instance._Dict_BabyState_Data[Enum_BabyState.紫色三角头];
        states = new Dictionary<Enum_BabyState, BabyStateBase>()
        {
            { Enum_BabyState.紫角头_站立, new BabyState_紫色三角头_站立(this,null) },
            { Enum_BabyState.紫角头_移动, new BabyState_紫色三角头_移动(this,null) },
            { Enum_BabyState.紫角头_出拳, new BabyState_紫色三角头_出拳(this,null) },
            { Enum_BabyState.紫角头_受击, new BabyState_紫色三角头_受击(this,null) },
            { Enum_BabyState.紫角头_追击玩家, new BabyState_紫色三角头_追击玩家(this,null) },
            { Enum_BabyState.紫角头_攻击玩家, new BabyState_紫色三角头_攻击玩家(this,null) },
            { Enum_BabyState.紫角头_倒地, new BabyState_紫色三角头_倒地(this,null) },
            { Enum_BabyState.紫角头_睡觉, new BabyState_紫色三角头_睡觉(this,null) },
        };

        _困意值 = 0;
        ChangeState(Enum_BabyState.紫角头_站立);

        _视野范围._玩家进入范围 += F_玩家进入范围;
        _视野范围._玩家离开范围 += F_玩家离开范围;
        _攻击检测._攻击命中回调 += F_攻击命中;

        //当自己状态改变后会判断  当前状态是否是睡眠状态  如果是的话 就取消下面的内容  不会再触发 然后一直睡眠
        OnStateChange += (o, n) =>
        {
            if (n == Enum_BabyState.紫角头_睡觉)
            {
                _视野范围._玩家进入范围 -= F_玩家进入范围;
                _视野范围._玩家离开范围 -= F_玩家离开范围;
                _攻击检测._攻击命中回调 -= F_攻击命中;
            }
        };

        EventCentre.Instance.Subscribe<Vector2>(EventName.狮吼功, F_狮吼功);
    }

    private void OnDestroy()
    {
        EventCentre.Instance.UnSubscribe<Vector2>(EventName.狮吼功, F_狮吼功);
    }


    /// <summary>
    /// Only 冷却_持续.y is read, as the seconds until F_狮吼功结束 runs; overlapping events each schedule a
    /// reset, and the first to fire clears the flag.
    /// </summary>
    private void F_狮吼功(Vector2 冷却_持续)
    {
        _是狮吼功 = true;
        Invoke("F_狮吼功结束", 冷却_持续.y);
    }


    private void F_狮吼功结束()
    {
        _是狮吼功 = false;
    }


    /// <summary>
    /// 倒地 and 睡觉 are left running, so a downed baby's getting-up timer keeps counting; in other
    /// states OnUpdate stops and the animation freezes.
    /// </summary>
    public override void F_暂停行为()
    {
        if (currStateName == Enum_BabyState.紫角头_倒地 || currStateName == Enum_BabyState.紫角头_睡觉)
        {
            return;
        }
        if (_是狮吼功)
        {
            ChangeState(Enum_BabyState.紫角头_站立);
        }
        _被暂停行为 = true;
        _Animator.speed = 0;
    }

    /// <summary>
    /// Outside 倒地 and 睡觉 it resumes from 站立, not the interrupted state, so a walk target or punch
    /// in progress is dropped.
    /// </summary>
    public override void F_继续行为()
    {
        _被暂停行为 = false;
        _Animator.speed = 1;
        if (currStateName == Enum_BabyState.紫角头_倒地 || currStateName == Enum_BabyState.紫角头_睡觉)
        {
            return;
        }
        ChangeState(Enum_BabyState.紫角头_站立);
    }

    /// <summary>
    /// The countdown runs only while chasing with the player out of sight: leaving sight sets it to
    /// 5, and at 60 fps about 300 frames later _开始追击 clears, so 站立 and 移动 stop switching to the
    /// chase.
    /// </summary>
    protected override void OnUpdate()
    {
        if (_被暂停行为)
        {
            return;
        }

        if (_开始追击 && !_玩家在视野范围内)
        {
            _追击倒计时Timer -= Time.deltaTime;
            if (_追击倒计时Timer <= 0)
            {
                _开始追击 = false;
            }
        }

        currState?.OnUpdate();
    }


    /// <summary>
    /// _Player is fetched lazily here or in F_被攻击, and 攻击玩家 aims at it.
    /// </summary>
    void F_玩家进入范围()
    {
        if (_Player == null)
        {
            _Player = PlayerMediator.Instance._Player;
        }
        _玩家在视野范围内 = true;
        _开始追击 = true;
    }
    void F_玩家离开范围()
    {
        _玩家在视野范围内 = false;
        _追击倒计时Timer = _追击倒计时;
    }





    /// <summary>
    /// Hits are ignored while _能被攻击 is false, as in 倒地 and 睡觉. val accumulates into _困意值, which the
    /// hit state compares with 98 after 0.5 s: from 0, five hits of 20 reach 100 and knock it down,
    /// four reach 80 and it chases. dir sets both facing and knockback velocity.
    /// </summary>
    public void F_被攻击(float val, Vector2 dir)
    {
        if (!_能被攻击)
        {
            return;
        }

        if (_Player == null)
        {
            _Player = PlayerMediator.Instance._Player;
        }
        Debug.Log("紫色三角头被攻击");
        _困意值 += val;
        _受击方向 = dir;

        ChangeState(Enum_BabyState.紫角头_受击);
    }



    void F_攻击命中()
    {
        _PS_命中特效.transform.localScale = _SR_身体.transform.localScale;
        _PS_命中特效.Play();
    }



    #region 拿起和丢下

    /// <summary>
    /// Stops a fall in progress, then freezes physics and snaps to the carrier; sorting is raised
    /// by 5 and the old order kept for F_被丢下 and F_被使用.
    /// </summary>
    public override void F_被拿起(Transform 被拿起到Tsf)
    {
        if (_重力控制 != null)
        {
            StopCoroutine(_重力控制);
            _重力控制 = null;
        }
        _rb2D.bodyType = RigidbodyType2D.Kinematic;
        _rb2D.velocity = Vector2.zero;
        transform.parent = 被拿起到Tsf;
        transform.localEulerAngles = Vector3.zero;
        transform.localPosition = Vector2.zero;
        transform.localScale = Vector3.one;
        _SR_身体.transform.localScale = new Vector3(-1, 1, 1);
        _进入状态行为前SortingOrder = _SR_身体.sortingOrder;
        _SR_身体.sortingOrder = _进入状态行为前SortingOrder + 5;
    }


    /// <summary>
    /// Gravity 5 and an impulse of dir*33, e.g. (33, 0) for dir (1, 0), throw it for 0.2 s, after
    /// which it is held kinematic wherever it is. Body facing comes from the negated scale read
    /// just after detaching.
    /// </summary>
    public override void F_被丢下(Vector2 dir)
    {
        _重力控制 = StartCoroutine(Coroutine带重力());

        IEnumerator Coroutine带重力()
        {
            _SR_身体.sortingOrder = _进入状态行为前SortingOrder;
            _rb2D.bodyType = RigidbodyType2D.Dynamic;
            transform.parent = null;
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            _SR_身体.transform.localScale = scale;

            transform.localScale = Vector3.one;
            _rb2D.gravityScale = 5f;
            _rb2D.AddForce(dir * 33, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.2f);

            _rb2D.bodyType = RigidbodyType2D.Kinematic;
            _rb2D.gravityScale = 0f;
            _rb2D.velocity = Vector2.zero;
        }
    }
    #endregion 拿起和丢下


    #region 放回  和睡眠
    /// <summary>
    /// Returns it to the bed slot saved at init with scales and sorting reset; the switch to 睡觉
    /// then unhooks its callbacks for good.
    /// </summary>
    public override void F_被使用(BabyFSM_Commod bc)
    {
        _交互类型 = Enum_交互类型.Baby;
        transform.parent = _Tsf_床位;
        transform.localPosition = Vector2.zero;
        transform.localScale = Vector2.one;
        _SR_身体.transform.localScale = Vector2.one;
        _SR_身体.sortingOrder = _进入状态行为前SortingOrder;

        ChangeState(Enum_BabyState.紫角头_睡觉);
    }
    #endregion 放回  和睡眠

    private int _进入状态行为前SortingOrder;

    Transform _Tsf_床位;
    #region 家长
    /// <summary>
    /// Empty, so these sleepiness inputs leave this type's _困意值 and state unchanged.
    /// </summary>
    public override void F_根据困意值切换状态(float 困意值, bool 需要屏蔽当前状态阶段)
    {
    }


    public override void F_被其他小孩影响困意值(BabyFSMBase baby, float val, Action action = null)
    {

    }

    public override void F_被环境影响困意值(float val)
    {
    }

    #endregion 家长
}
