/*
 * Chase state for the 紫色三角头 child. Each update it returns to 紫角头_站立 once _开始追击 is cleared;
 * otherwise it faces the player, steps toward them and switches to 紫角头_攻击玩家 within 1.2 units.
 */
using UnityEngine;

/// <summary>
/// 紫头追击玩家：朝玩家走去，足够近时攻击玩家；追击结束后站立
/// </summary>
public class BabyState_紫色三角头_追击玩家 : BabyState_紫色三角头_Base
{
    float _攻击距离 = 1.2f;

    public BabyState_紫色三角头_追击玩家(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
    }

    public override void OnEnter()
    {
        // Kinematic with zero velocity, so only MovePosition moves it.
        _mBaby._rb2D.bodyType = RigidbodyType2D.Kinematic;
        _mBaby._rb2D.velocity = Vector2.zero;
        _mBaby._Animator.Play("移动");
        _mBaby._AudioS.Play();
    }

    public override void OnUpdate()
    {
        if (!_mBaby._开始追击)
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_站立);
            return;
        }
        // A chase started by a hit may come before the player was ever seen.
        if (_mBaby._Player == null)
        {
            _mBaby._Player = PlayerMediator.Instance._Player;
        }

        Vector2 pos = _mBaby._rb2D.position;
        Vector2 target = _mBaby._Player.transform.position;
        // A negative x scale mirrors the body when the player is to the left.
        _mBaby._SR_身体.transform.localScale = new Vector3(target.x - pos.x < 0 ? -1 : 1, 1, 1);
        if (Vector2.Distance(pos, target) <= _攻击距离)
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_攻击玩家);
            return;
        }
        // MoveTowards never passes the target, so a frame's step ends on the player rather than
        // beyond them.
        _mBaby._rb2D.MovePosition(Vector2.MoveTowards(pos, target, _mBaby._BabyData._移动速度 * Time.deltaTime));
    }

    public override void OnExit()
    {
        _mBaby._AudioS.Stop();
    }
}
