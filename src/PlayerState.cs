/*
 * Base for the player states: each hook and button handler is an empty virtual, so a state
 * overrides only what it reacts to. The flags default to controllable and attackable, with phone
 * and 狮吼功 off.
 */
using UnityEngine;

/// <summary>
/// 玩家状态基类
/// </summary>
public class PlayerState : IState
{
    protected PlayerFSM _playerFSM;
    protected PlayerData _playerData;
    protected Animator _Animator;
    protected Rigidbody2D _rigidbody2D;

    public PlayerState(PlayerFSM playerFSM, PlayerData playerData)
    {
        _playerFSM = playerFSM;
        _playerData = playerData;
        // Read once here, so the FSM must have set these before it builds its states.
        _Animator = playerFSM._Animator;
        _rigidbody2D = playerFSM._rigidbody2D;
    }

    public virtual bool _能否被控 => true;
    public virtual bool _能否被攻击 => true;
    public virtual bool _能否接电话 => false;
    public virtual bool _能否释放狮吼功 => false;

    public virtual void OnEnter() { }
    public virtual void OnExit() { }
    public virtual void OnUpdate() { }

    public virtual void F_Down_交互按钮() { }
    public virtual void F_Down_出拳按钮() { }
    public virtual void F_Down_道具按钮() { }
}
