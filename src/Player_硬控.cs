/*
 * Stun state: it stops the player and raises drag to 20. It counts down _控制时间, which is set before
 * entry, and on expiry it goes to holding, to consultation or to normal movement, in that
 * priority.
 */
using UnityEngine;

/// <summary>
/// 玩家_控制
/// </summary>
public class Player_硬控 : PlayerState
{

    public Player_硬控(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData) { }


    public override void OnEnter()
    {
        _playerFSM._Audio_玩家走路专属.Stop();
        _Animator.Play("硬控");
        _rigidbody2D.drag = 20f;
        // Drag 20 together with a zeroed velocity keeps any force that still arrives from moving
        // the stunned player far.
        _rigidbody2D.velocity = Vector2.zero;
    }
    public override void OnExit()
    {
        // The normal drag from _平滑度 is restored on every exit.
        _rigidbody2D.drag = _playerData._平滑度;
    }
    public override void OnUpdate()
    {
        _playerFSM._控制时间 -= Time.deltaTime;
        if (_playerFSM._控制时间 <= 0f)
        {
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
