/*
 * Soothing state: every fifth of the configured interval it adds a fifth of the rate to the
 * current baby's _困意值. It returns to 站立 once that value reaches 90 or the baby is in 捣蛋, and it
 * clears the baby reference on exit.
 */
using UnityEngine;

public class C_助教State_哄睡 : C_助教State_Base
{
    float _哄睡Timer;
    public C_助教State_哄睡(C_助教FSM m助教) : base(m助教)
    {
    }

    public override void OnEnter()
    {
        _m助教._Animator.Play("哄睡");
    }

    public override void OnUpdate()
    {
        if (_m助教._当前安抚的小孩._困意值 >= 90f)
        {
            _m助教.ChangeState(Enum_助教State.站立);
            return;
        }

        _哄睡Timer += Time.deltaTime;
        // Example: with rate x=10 and y=1, it adds 2 every 0.2 seconds, which is 10 per second.
        if (_哄睡Timer >= (_m助教._m助教Data._安抚速度x每时间y.y / 5f))
        {
            if (_m助教._当前安抚的小孩.currStateName==Enum_BabyState.捣蛋)
            {
                _m助教.ChangeState(Enum_助教State.站立);
                return;
            }

            // Subtracting the step instead of zeroing keeps leftover time, so long frames do not
            // lose progress.
            _哄睡Timer -= (_m助教._m助教Data._安抚速度x每时间y.y / 5f);
            _m助教._当前安抚的小孩._困意值 += (_m助教._m助教Data._安抚速度x每时间y.x / 5f);
        }
    }

    public override void OnExit()
    {
        _m助教._当前安抚的小孩 = null;
    }

}
