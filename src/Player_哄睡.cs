using UnityEngine;

/// <summary>
/// 玩家哄睡：每y/5秒给当前安抚的小孩加x/5困意值
/// </summary>
public class Player_哄睡 : PlayerState
{
    float _哄睡Timer;
    public Player_哄睡(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData)
    {
    }

    public override bool _能否接电话 => true;

    public override void OnEnter()
    {
        _哄睡Timer = 0f;
        _rigidbody2D.velocity = Vector2.zero;
        _playerFSM._Audio_玩家走路专属.Stop();
        _Animator.Play("哄睡");
    }

    public override void OnUpdate()
    {
        BabyFSMBase baby = _playerFSM._当前安抚的小孩;
        // 小孩不能再被安抚，或者摇杆移动，结束哄睡
        if (baby == null || !baby._能否安抚 || InputContrl.Instance.F_获得移动方向().sqrMagnitude > 0.0001f)
        {
            _playerFSM.ChangeState(Enum_PlayerState.正常移动);
            return;
        }

        _哄睡Timer += Time.deltaTime;
        float 间隔 = _playerData._安抚速度x每时间y.y / 5f;
        if (_哄睡Timer >= 间隔)
        {
            _哄睡Timer -= 间隔;
            baby._困意值 += _playerData._安抚速度x每时间y.x / 5f;
        }
    }

    public override void OnExit()
    {
        _playerFSM._当前安抚的小孩 = null;
    }
}
