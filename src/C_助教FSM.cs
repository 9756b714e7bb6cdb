/*
 * Runs the helper NPC as a state machine. Start copies speed settings from GameManager into
 * _m助教Data, registers four states, subscribes to the 狮吼功 event and enters 站立. Both that event and
 * F_碰到障碍物 stop the body, store a stun duration in _控制时间Timer and switch to 被惊吓, whose OnEnter
 * reads that timer.
 */
using UnityEngine;

public class C_助教FSM : FSM<Enum_助教State, C_助教State_Base>
{
    public PlayerData _m助教Data;
    public Animator _Animator;
    public Rigidbody2D _rb2D;
    public SpriteRenderer _SR_身体;
    public BabyFSMBase _当前安抚的小孩;
    public float _控制时间Timer;
    void Start()
    {
        _m助教Data._移动速度 = MonoSingleton_Common<GameManager>.Instance._其他数据._助教_移动速度;
        // A y of 1 makes x a rate per second; C_助教State_哄睡 adds a fifth of x every fifth of y.
        _m助教Data._安抚速度x每时间y = new Vector2(MonoSingleton_Common<GameManager>.Instance._其他数据._助教_安抚速度每秒, 1);

        #region 状态注册
        states = new(){
            {Enum_助教State.站立, new C_助教State_站立(this) },
            {Enum_助教State.移动, new C_助教State_移动(this) },
            {Enum_助教State.哄睡, new C_助教State_哄睡(this) },
            {Enum_助教State.被惊吓, new C_助教State_被惊吓(this) },
        };
        // Paired with the UnSubscribe in OnDestroy, so the handler is not left on the event
        // centre.
        MonoSingleton<EventCentre>.Instance.Subscribe<Vector2>(EventName.狮吼功, F_狮吼功);
        #endregion
        ChangeState(Enum_助教State.站立);
    }
    void OnDestroy()
    {
        MonoSingleton<EventCentre>.Instance.UnSubscribe<Vector2>(EventName.狮吼功, F_狮吼功);
    }
    void F_狮吼功(Vector2 冷却时间_持续时间)
    {
        // Only y, the duration, is used as the stun time; x is ignored here.
        F_碰到障碍物(冷却时间_持续时间.y);
    }
    public void F_碰到障碍物(float time = 1f)
    {
        _rb2D.velocity = Vector2.zero;
        // Must be set before ChangeState, because C_助教State_被惊吓.OnEnter copies this value.
        _控制时间Timer = time;
        this.ChangeState(Enum_助教State.被惊吓);
    }
}
