/*
 * Default player state: each frame it moves the player and picks the walk or stand animation. It
 * maps the interact, punch and item buttons to other player states or actions. Interaction goes in
 * priority order, from a snoring baby, to a wet-bed 小新, to a baby that can be soothed, and then to
 * shaking the nearest object.
 */
using UnityEngine;

/// <summary>
/// 玩家正常移动
/// <param name="playerController">玩家控制器</param>
/// <param name="playerData">玩家数据</param>
/// </summary>
public class Player_正常移动 : PlayerState
{
    public Player_正常移动(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData)
    {

    }
    public override bool _能否接电话 => true;
    public override bool _能否释放狮吼功 => true;

    public override void OnUpdate()
    {
        // F_PlayerMove's bool result only chooses the animation, "移动" when true and "站立"
        // otherwise.
        if (_playerFSM.F_PlayerMove())
        {
            _playerFSM._Animator.Play("移动");
        }
        else
        {
            _playerFSM._Animator.Play("站立");
        }
    }


    /// <summary>
    /// 按下交互按钮
    /// </summary>
    public override void F_Down_交互按钮()
    {
        //玩家最近的可交互对象对该可交互对象进行交互
        if (_playerFSM.F_TryGet最近的可交互对象(out I可交互 交互对象, default(Enum_交互类型)))
        {
            // The object found by this first lookup is cast directly, so it must be a BabyFSMBase.
            BabyFSMBase baby = (BabyFSMBase)交互对象;
            //是否困意满了呼噜状态
            if (baby.currStateName == Enum_BabyState.打呼噜)
            {
                // Waking a snoring baby adds 10 sleepiness, which the setter caps at 100, and
                // switches it to 睡得香. The return skips the soothing branches.
                baby._困意值 += 10f; //一点被叫醒的困意值
                baby.ChangeState(Enum_BabyState.睡得香);
                return;
            }


            //小新的尿床状态换床单优先级更高 ,并且指定为当前安抚小孩
            if (baby._BabyType == Enum_BabyType.小新 && ((BabyFSM_小新)baby)._尿床状态)
            {
                // The baby is stored on the FSM before the state change so the bed-changing state
                // can read it in OnEnter.
                _playerFSM._当前安抚的小孩 = baby;
                _playerFSM.ChangeState(Enum_PlayerState.给小新换床单);
            }
            //是否能安抚
            else if (baby._能否安抚)
            {
                _playerFSM._当前安抚的小孩 = baby;
                _playerFSM.ChangeState(Enum_PlayerState.哄睡);
            }
            else
            {
                // A baby that can't be soothed only gets a shake as feedback.
                交互对象.F_颤动();
            }
        }
        //最近的物件也颤动
        else if (_playerFSM.F_TryGet最近的可交互对象(out I可交互 物件, Enum_交互类型.场景普通物品))
        {
            // With no baby found, plain scene items are tried first and beds after them.
            物件.F_颤动();
        }
        else if (_playerFSM.F_TryGet最近的可交互对象(out I可交互 bed, Enum_交互类型.Bed))
        {
            bed.F_颤动();
        }
        else
        {
            Debug.LogWarning("按下交互键----周围是空的");
        }
    }

    /// <summary>
    /// 按下出拳按钮
    /// </summary>
    public override void F_Down_出拳按钮()
    {
        _playerFSM.ChangeState(Enum_PlayerState.出拳);
    }

    public override void F_Down_道具按钮()
    {

        // Only objects of type Prop or DDGBaby are searched for pickup.
        if (_playerFSM.F_TryGet最近的可交互对象(out I可交互 交互对象, Enum_交互类型.Prop, Enum_交互类型.DDGBaby))
        {
            if (交互对象._能被拿起)
            {
                交互对象.F_被拿起(_playerFSM._Tsf_手);
                // The held object is recorded so later states, such as the end of the skateboard
                // or stun states, return to 手持移动.
                this._playerFSM._当前拿起的对象 = 交互对象;
                _playerFSM.ChangeState(Enum_PlayerState.手持移动);
            }
            else
            {
                Debug.LogWarning("按下道具按键----不能被拿起");
            }
        }
        else
        {
            Debug.LogWarning("按下道具按键----无物可取");
        }
    }
}
