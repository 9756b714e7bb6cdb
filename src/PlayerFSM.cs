/*
 * Player state machine. Start takes the teacher's speed and soothing rate from GameManager's data,
 * registers all nine states and enters 正常移动. The states and PlayerMediator share the public fields
 * (_控制时间, _家长咨询时间, _当前拿起的对象) to pass timings and the held object. F_PlayerMove turns joystick
 * input into velocity and applies the mediator's slow and pull. F_TryGet最近的可交互对象 picks the nearest
 * interactable of the given types. Obstacles and break-free attempts push the machine into the
 * matching state.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家状态机
/// </summary>
public class PlayerFSM : FSM<Enum_PlayerState, PlayerState>
{
    public PlayerData _playerData = new PlayerData();
    public Animator _Animator;
    public Rigidbody2D _rigidbody2D;
    public SpriteRenderer _SR_身体;
    [Header("音效")]
    public AudioSource _Audio_玩家走路专属;
    public AudioSource _Audio_玩家音效;
    public AudioClip _AudioC_狮吼功;
    [Header("狮吼功")]
    public GameObject _狮吼功音波Prefab;
    public Transform _Tsf_狮吼功音波位置;
    //拿起的对象挂在手上
    public Transform _Tsf_手;
    //交互范围
    public float _交互距离 = 1.5f;

    [HideInInspector] public float _控制时间;
    [HideInInspector] public float _家长咨询时间;
    public I可交互 _当前拿起的对象;
    [HideInInspector] public BabyFSMBase _当前安抚的小孩;
    //面朝方向
    [HideInInspector] public Vector2 _朝向 = Vector2.right;

    void Start()
    {
        var 其他数据 = GameManager.Instance._其他数据;
        _playerData._移动速度 = 其他数据._幼师_移动速度;
        // x is the soothing amount and y the period in seconds, so the configured per-second rate
        // is stored as (rate, 1).
        _playerData._安抚速度x每时间y = new Vector2(其他数据._幼师_安抚速度每秒, 1);
        // Drag comes from the serialized _平滑度, which Start does not overwrite from the game data.
        _rigidbody2D.drag = _playerData._平滑度;

        #region 状态注册
        // The dictionary is empty until this line, so any ChangeState before Start returns false.
        states = new()
        {
            { Enum_PlayerState.正常移动, new Player_正常移动(this, _playerData) },
            { Enum_PlayerState.手持移动, new Player_手持移动(this, _playerData) },
            { Enum_PlayerState.哄睡, new Player_哄睡(this, _playerData) },
            { Enum_PlayerState.出拳, new Player_出拳(this, _playerData) },
            { Enum_PlayerState.家长咨询, new Player_家长咨询(this, _playerData) },
            { Enum_PlayerState.硬控, new Player_硬控(this, _playerData) },
            { Enum_PlayerState.滑板, new Player_滑板(this, _playerData) },
            { Enum_PlayerState.狮吼功, new Player_狮吼功(this, _playerData) },
            { Enum_PlayerState.给小新换床单, new Player_给小新换床单(this, _playerData) },
        };
        #endregion
        ChangeState(Enum_PlayerState.正常移动);
    }

    /// <summary>
    /// 根据摇杆移动，返回是否在移动
    /// </summary>
    public bool F_PlayerMove()
    {
        Vector2 dir = InputContrl.Instance.F_获得移动方向();
        // A small dead zone: input counts as moving only when its length exceeds 0.01.
        bool 移动中 = dir.sqrMagnitude > 0.0001f;
        PlayerMediator mediator = PlayerMediator.Instance;

        // 坤坤的纯度源让玩家减速一半
        float 速度 = _playerData._移动速度 * (mediator._有纯度源 ? 0.5f : 1f);
        Vector2 velocity = dir * 速度;
        if (mediator._开启牵引)
        {
            Vector2 牵引方向 = ((Vector2)mediator._牵引点 - _rigidbody2D.position).normalized;
            // The pull uses the full base speed, not the halved one: speed 3 and strength 0.5 add
            // 1.5 toward the point, even with the joystick idle.
            velocity += 牵引方向 * _playerData._移动速度 * mediator._牵引力度;
        }
        // Velocity is replaced each call, so any other push on the body lasts only until the next
        // move.
        _rigidbody2D.velocity = velocity;

        if (移动中)
        {
            F_设置朝向(dir);
            if (!_Audio_玩家走路专属.isPlaying)
                _Audio_玩家走路专属.Play();
        }
        else if (_Audio_玩家走路专属.isPlaying)
        {
            _Audio_玩家走路专属.Stop();
        }
        return 移动中;
    }

    void F_设置朝向(Vector2 dir)
    {
        _朝向 = dir.normalized;
        // Only a clear horizontal component flips the sprite; straight up or down keeps the last
        // side.
        if (Mathf.Abs(dir.x) > 0.01f)
        {
            _SR_身体.transform.localScale = new Vector3(dir.x < 0 ? -1 : 1, 1, 1);
        }
    }

    /// <summary>
    /// 交互范围内指定类型中最近的可交互对象（不含手上拿着的）
    /// </summary>
    public bool F_TryGet最近的可交互对象(out I可交互 对象, params Enum_交互类型[] 类型)
    {
        对象 = null;
        // The search starts at the reach limit, so nothing farther than _交互距离 is returned; with
        // <=, a later object at the same distance replaces an earlier one.
        float 最近距离 = _交互距离;
        // FindObjectsOfType skips inactive objects and scans every MonoBehaviour in the scene on
        // each call.
        foreach (MonoBehaviour mb in FindObjectsOfType<MonoBehaviour>())
        {
            if (mb is not I可交互 可交互 || !mb.enabled || !mb.gameObject.activeInHierarchy)
                continue;
            // An empty 类型 list matches nothing, and the held object is never offered again.
            if (可交互 == _当前拿起的对象 || Array.IndexOf(类型, 可交互._交互类型) < 0)
                continue;
            Transform tsf = 可交互._Tsf;
            if (tsf == null || !tsf.gameObject.activeInHierarchy)
                continue;
            float 距离 = Vector2.Distance(transform.position, tsf.position);
            if (距离 <= 最近距离)
            {
                最近距离 = 距离;
                对象 = 可交互;
            }
        }
        return 对象 != null;
    }

    /// <summary>
    /// 碰到障碍物：藏起来的滑倒，其他的硬控
    /// </summary>
    public void F_碰到障碍物(Enum_障碍物类型 类型, float time)
    {
        // States that can't be controlled ignore obstacles entirely, including the laugh event.
        if (!currState._能否被控)
            return;
        _控制时间 = time;
        EventCentre.Instance.Trigger("触发大笑");
        // 藏起来 obstacles send the player into 滑板 and every other type into 硬控; both states read
        // _控制时间 set above.
        ChangeState(类型 == Enum_障碍物类型.藏起来 ? Enum_PlayerState.滑板 : Enum_PlayerState.硬控);
    }

    /// <summary>
    /// 手上的东西挣脱（丢下）
    /// </summary>
    public void F_被挣脱()
    {
        if (_当前拿起的对象 != null)
        {
            // The object is thrown in the facing direction and the reference cleared before any
            // state change, so no state still sees it as held.
            _当前拿起的对象.F_被丢下(_朝向);
            _当前拿起的对象 = null;
        }
        if (currStateName == Enum_PlayerState.手持移动)
        {
            ChangeState(Enum_PlayerState.正常移动);
        }
    }
}
