/*
 * Fixed 2 s bed-sheet change for 小新: the player can't be controlled or attacked and then returns
 * to normal movement. The baby is read from _当前安抚的小孩, which was set before the state change.
 */
using UnityEngine;

/// <summary>
/// 玩家给小新换床单
/// </summary>
public class Player_给小新换床单 : PlayerState
{
    public Player_给小新换床单(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData)
    {


    }
    BabyFSM_小新 _小新;
    float _换床单倒计时Timer;
    public override bool _能否被控 => false;

    public override bool _能否被攻击 => false;

    public override void OnEnter()
    {
        _playerFSM._Audio_玩家走路专属.Stop();
        _playerFSM._Animator.Play("手持站立");
        _小新 = _playerFSM._当前安抚的小孩 as BabyFSM_小新;
        _换床单倒计时Timer = 2f;
        // The hand transform is passed so the baby side can attach the sheet to it. F_换床单结束 in
        // OnExit closes the action.
        _小新.F_换床单(_playerFSM._Tsf_手);
    }

    public override void OnUpdate()
    {
        _换床单倒计时Timer -= Time.deltaTime;
        if (_换床单倒计时Timer <= 0f)
        {
            _playerFSM.ChangeState(Enum_PlayerState.正常移动);
        }
    }

    public override void OnExit()
    {
        _小新.F_换床单结束();
    }
}
