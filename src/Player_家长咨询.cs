/*
 * Counts the FSM's _家长咨询时间 down by frame time, then clamps it to 0 and returns to 正常移动.
 */
using UnityEngine;

/// <summary>
/// 玩家接听家长电话：站着不动，直到通话结束
/// </summary>
public class Player_家长咨询 : PlayerState
{
    public Player_家长咨询(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData)
    {
    }

    public override void OnEnter()
    {
        _rigidbody2D.velocity = Vector2.zero;
        _playerFSM._Audio_玩家走路专属.Stop();
        _Animator.Play("家长咨询");
    }

    public override void OnUpdate()
    {
        // Zeroed every frame, not only on entry, so any velocity picked up during the call is
        // cancelled.
        _rigidbody2D.velocity = Vector2.zero;
        _playerFSM._家长咨询时间 -= Time.deltaTime;
        if (_playerFSM._家长咨询时间 <= 0f)
        {
            _playerFSM._家长咨询时间 = 0f;
            _playerFSM.ChangeState(Enum_PlayerState.正常移动);
        }
    }
}
