/*
 * Idle state: on entry it stops the body, plays 站立 and picks a random wait of 0.5 to 2 seconds,
 * then switches to 移动.
 */
using UnityEngine;

public class C_助教State_站立 : C_助教State_Base
{
    float _发呆时间;
    Vector2 _随机发呆时间区间 = new Vector2(0.5f, 2);
    public C_助教State_站立(C_助教FSM m助教) : base(m助教)
    {
    }

    public override void OnEnter()
    {
        _发呆时间 = Random.Range(_随机发呆时间区间.x, _随机发呆时间区间.y);
        _m助教._rb2D.velocity = Vector2.zero;
        _m助教._Animator.Play("站立");
    }

    public override void OnUpdate()
    {
        _发呆时间 -= Time.deltaTime;
        if (_发呆时间 <= 0) { _m助教.ChangeState(Enum_助教State.移动); }
    }
}
