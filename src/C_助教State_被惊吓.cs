/// <summary>
/// Stunned state: on entry it copies the duration that F_碰到障碍物 stored on the FSM and plays 惊讶, then
/// switches to 移动 once that time runs out.
/// </summary>
public class C_助教State_被惊吓 : C_助教State_Base
{
    public float _控制时间Timer;
    public C_助教State_被惊吓(C_助教FSM m助教) : base(m助教)
    {
    }

    public override void OnEnter()
    {
        _控制时间Timer = _m助教._控制时间Timer;
        _m助教._Animator.Play("惊讶");
    }

    public override void OnUpdate()
    {
        _控制时间Timer -= UnityEngine.Time.deltaTime;
        if (_控制时间Timer <= 0)
        {
            _m助教.ChangeState(Enum_助教State.移动);
        }
    }
}
