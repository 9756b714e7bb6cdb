/*
 * Skateboard dash lasting 1.3 s, which borrows _控制时间 as its timer. For the first 0.5 s it pushes
 * along the entry direction. It then eases the speed to zero over 0.8 s and picks the next state
 * from what the player is doing.
 */
using UnityEngine;

/// <summary>
/// 玩家_滑板
/// </summary>
public class Player_滑板 : PlayerState
{

    public Player_滑板(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData)
    {

    }
    Vector2 _dir;
    float _滑行速度;
    public override void OnEnter()
    {
        _rigidbody2D.drag = 1f;
        _playerFSM._Audio_玩家走路专属.Stop();
        _Animator.Play("滑板");
        // The incoming _控制时间 is kept as the force multiplier before it is overwritten with the
        // dash length.
        _滑行速度 = _playerFSM._控制时间;
        _playerFSM._控制时间 = 1.3f;
        // The direction comes from the current velocity, so entering while standing still gives a
        // zero direction and no dash.
        _dir = _rigidbody2D.velocity.normalized;
        _rigidbody2D.velocity = _dir * _playerData._移动速度;
    }

    public override void OnExit()
    {
        base.OnExit();
        _rigidbody2D.drag = _playerData._平滑度;
    }
    Vector2 velocity;
    public override void OnUpdate()
    {
        _playerFSM._控制时间 -= Time.deltaTime;
        if (_playerFSM._控制时间 > 0.8f)
        {
            // While more than 0.8 s remain, force is added and the latest velocity is kept for the
            // slowdown.
            _rigidbody2D.AddForce(_playerData._移动速度 * _滑行速度 * Time.deltaTime * _dir);
            velocity = _rigidbody2D.velocity;
        }
        else if (_playerFSM._控制时间 > 0f)
        {
            // The speed falls linearly over the final 0.8 s. With 0.4 s left it is 0.4/0.8 = half
            // of the kept velocity.
            _rigidbody2D.velocity = Vector2.Lerp(Vector2.zero, velocity, _playerFSM._控制时间 / 0.8f);
        }
        else
        {
            // Holding an object takes precedence over a pending parent consultation, and plain
            // walking is the fallback.
            if (_playerFSM._当前拿起的对象 != null)
            {
                _playerFSM.ChangeState(Enum_PlayerState.手持移动);
                return;
            }
            else if (_playerFSM._家长咨询时间 > 0f)
            {
                _playerFSM.ChangeState(Enum_PlayerState.家长咨询);
                return;

            }
            else
            {
                _playerFSM.ChangeState(Enum_PlayerState.正常移动);
                return;
            }
        }
    }


}
