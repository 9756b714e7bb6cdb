/*
 * Base for every baby's state machine: it holds the sleepiness value, its UI pointer and the
 * physics and audio references, and declares the hooks that player states call to soothe, pick up,
 * drop, attack, pause or resume a baby. Sleepiness is written only through the _困意值 property,
 * which clamps it, moves the pointer and then fires F_困意值变化回调. F_颤动 shakes the parent object
 * around the position captured in Awake.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 小孩状态机基类
/// </summary>
public abstract class BabyFSMBase : FSM<Enum_BabyState, BabyStateBase>, I可交互
{
    Enum_交互类型 _m交互类型;
    [SerializeField]
    protected float _m困意值;
    public Rigidbody2D _rb2D;
    public Collider2D _collider2D;
    [Header("困意值UI")]
    public GameObject _小孩困意值UI;
    public Transform _Tsf_困意值指针;
    [HideInInspector]
    public BedBase _mBed;
    public SpriteRenderer _SR_身体;
    public AudioSource _AudioS;

    Vector3 _StartPos;
    //小孩类型
    public abstract Enum_BabyType _BabyType { get; }
    /// <summary>
    /// 能否安抚
    /// </summary>
    /// <value></value>
    public abstract bool _能否安抚 { get; }

    public Enum_交互类型 _交互类型
    {
        get => _m交互类型;
        set => _m交互类型 = value;
    }
    //自身transform
    public Transform _Tsf => transform;
    /// <summary>
    /// Writes are clamped to 0..100 before anything else sees them. For example, 130 is stored as
    /// 100, and the pointer's local y becomes 100/100*1.25 = 1.25; 50 gives 0.625.
    /// </summary>
    public float _困意值
    {
        get => _m困意值;
        set
        {

            _m困意值 = value;
            if (_m困意值 < 0)
                _m困意值 = 0;
            if (_m困意值 > 100)
                _m困意值 = 100;
            _Tsf_困意值指针.localPosition = new Vector2(0, (_m困意值 / 100f) * 1.25f);
            // Subclasses are handed the clamped value, not the raw one.
            F_困意值变化回调(_m困意值);
        }
    }
    public abstract void F_初始化被子头像等(C_Bed_被子和家长图集 bed_Asset, C_Baby_头像和捣蛋图集 baby_Asset, float 初始困意值);
    //根据困意值切换状态
    public abstract void F_根据困意值切换状态(float 困意值, bool 需要屏蔽当前状态阶段);
    /// <summary>
    /// 是否被暂停行为标记
    /// </summary>
    /// <value></value>
    public bool _被暂停行为 { get; set; } = false;
    public virtual void F_困意值变化回调(float val) { }
    public virtual void F_被拿起(Transform 被拿起到Tsf) { }
    public virtual void F_被丢下(Vector2 dir) { }

    //暂停行为
    public abstract void F_暂停行为();
    //继续行为
    public abstract void F_继续行为();
    public virtual void F_被使用(BabyFSM_Commod bc) { }

    public virtual void F_被攻击(float 减少困意值, float 眩晕时长) { }
    /// <summary>
    /// 被其他小孩影响困意值
    /// </summary>
    /// <param name="baby"></param>
    /// <param name="val"></param>
    /// <param name="action"></param>
    public abstract void F_被其他小孩影响困意值(BabyFSMBase baby, float val, Action action = null);

    /// <summary>
    /// 被环境影响困意值
    /// </summary>
    public abstract void F_被环境影响困意值(float val);

    public BabyBuffData _BabyBuffData = new BabyBuffData();
    public class BabyBuffData
    {
        //不受负面影响
        public int _不受负面影响 = 0;
        //每秒困意值额外上升
        public float _每秒困意值额外上升 = 0f;
        //不影响他人
        public int _不影响他人 = 0;

    }
    private void Awake()
    {
        // The parent's position is recorded once, so every shake starts from and returns to the
        // same spot.
        _StartPos = transform.parent.position;
    }
    public void F_颤动()
    {
        // A global switch turns the effect off, and when it is off no sound is played either.
        if (!MySceneManager._开启颤动)
            return;
        MonoSingleton_Common<GameManager>.Instance.F_Play摇动家具();
        // Killing the running tween and snapping back first stops repeated presses from stacking
        // offsets and drifting the furniture.
        transform.parent.DOKill();
        transform.parent.position = _StartPos;
        // Shakes for 0.2 s with strength 0.075 and vibrato 15, and then restores the recorded
        // position exactly.
        transform.parent.DOShakePosition(0.2f, 0.075f, 15, 90, false, true).OnComplete(() =>
        {
            transform.parent.position = _StartPos;
        });
    }
    public abstract bool _能被拿起 { get; }
}
