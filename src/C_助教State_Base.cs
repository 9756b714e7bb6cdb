/// <summary>
/// Base state holding the owning C_助教FSM; its enter, exit and update hooks do nothing unless
/// overridden.
/// </summary>
public class C_助教State_Base : IState
{
    protected C_助教FSM _m助教;
    public C_助教State_Base(C_助教FSM m助教)
    {
        _m助教 = m助教;
    }
    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    { 
    }

    public virtual void OnUpdate()
    { 
    }
}
