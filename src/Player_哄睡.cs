/*
 * Soothing state: OnUpdate first ends the state if the child is gone, full at 100, unsoothable for
 * a reason other than sleepiness, or the stick moves, and only then ticks sleepiness. OnExit
 * clears _当前安抚的小孩.
 */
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
        // 困意值满了，或者因困意值以外的原因不能再被安抚，或者摇杆移动，结束哄睡
        // （_能否安抚 在 80 以上因困意值为假，哄睡照样继续，小新才能过 98 尿床）
        if (baby == null || baby._困意值 >= 100 || F_因困意值以外的原因不能安抚(baby)
            || InputContrl.Instance.F_获得移动方向().sqrMagnitude > 0.0001f)
        {
            _playerFSM.ChangeState(Enum_PlayerState.正常移动);
            return;
        }

        _哄睡Timer += Time.deltaTime;
        float 间隔 = _playerData._安抚速度x每时间y.y / 5f;
        if (_哄睡Timer >= 间隔)
        {
            // Subtracting keeps the leftover time: with y = 1 the interval is 0.2 s, so a frame
            // reaching 0.23 s carries 0.03 s on. At most one tick happens per frame.
            _哄睡Timer -= 间隔;
            baby._困意值 += _playerData._安抚速度x每时间y.x / 5f;
        }
    }

    //80 以下看 _能否安抚（捣蛋、眩晕、尿床），80 以上看捣蛋和尿床
    static bool F_因困意值以外的原因不能安抚(BabyFSMBase baby)
    {
        if (baby._困意值 < 80)
            return !baby._能否安抚;
        return baby.currStateName == Enum_BabyState.捣蛋 || baby is BabyFSM_小新 { _尿床状态: true };
    }

    public override void OnExit()
    {
        _playerFSM._当前安抚的小孩 = null;
    }
}
