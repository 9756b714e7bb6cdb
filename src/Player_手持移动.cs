/*
 * Carrying state: OnUpdate picks the hold-walk or hold-stand animation from F_PlayerMove's result.
 * The item button disposes of _当前拿起的对象, then clears it and returns to 正常移动.
 */
using UnityEngine;

/// <summary>
/// 玩家手持移动（拿着道具或捣蛋鬼）
/// </summary>
public class Player_手持移动 : PlayerState
{
    public Player_手持移动(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData)
    {
    }

    public override void OnUpdate()
    {
        if (_playerFSM.F_PlayerMove())
        {
            _Animator.Play("手持移动");
        }
        else
        {
            _Animator.Play("手持站立");
        }
    }

    /// <summary>
    /// 道具：用在最近的小孩身上，或放回道具柜，否则丢下；捣蛋鬼：放回床上，否则丢下
    /// </summary>
    public override void F_Down_道具按钮()
    {
        I可交互 对象 = _playerFSM._当前拿起的对象;
        if (对象 is C_道具 道具)
        {
            // The nearest child is used only when it is a BabyFSM_Commod; otherwise the item goes
            // on to the cupboard check or is dropped.
            if (_playerFSM.F_TryGet最近的可交互对象(out I可交互 小孩, Enum_交互类型.Baby) && 小孩 is BabyFSM_Commod baby)
            {
                道具.F_被使用(baby);
            }
            else if (_playerFSM.F_TryGet最近的可交互对象(out I可交互 _, Enum_交互类型.道具柜))
            {
                道具.F_放回道具柜();
            }
            else
            {
                道具.F_被丢下(_playerFSM._朝向);
            }
        }
        else if (对象 != null)
        {
            if (_playerFSM.F_TryGet最近的可交互对象(out I可交互 _, Enum_交互类型.Bed))
            {
                对象.F_被使用(null);
            }
            else
            {
                对象.F_被丢下(_playerFSM._朝向);
            }
        }
        // Runs even when nothing was held, so the button always empties the hands and leaves this
        // state.
        _playerFSM._当前拿起的对象 = null;
        _playerFSM.ChangeState(Enum_PlayerState.正常移动);
    }
}
