/*
 * Roar skill: for 3 s the player is frozen as a kinematic body and can't be controlled or
 * attacked. During that time a sound-wave object is shown and every baby is paused. At the start
 * and again at the end, each normal baby's sleepiness rises according to its stage, so a baby that
 * stays 兴奋 gains 20 + 20. Boss babies are only paused and resumed.
 */
using UnityEngine;

/// <summary>
/// 玩家_狮吼功
/// </summary>
public class Player_狮吼功 : PlayerState
{

    public Player_狮吼功(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData)
    {
        // The constructor runs after the field initializers, so this GameManager value replaces
        // the default of 5.
        _狮吼功_冷却时间 = MonoSingleton_Common<GameManager>.Instance._其他数据._幼师_狮吼功CD;
    }
    GameObject _狮吼功音波;
    float _狮吼功_持续时间Timer = 0f;
    float _狮吼功_冷却时间 = 5f;
    float _狮吼功_持续时间 = 3f;

    public override bool _能否被控 => false;

    public override bool _能否被攻击 => false;

    public override void OnEnter()
    {
        _playerFSM.F_被挣脱();
        _playerFSM._Audio_玩家走路专属.Stop();
        _playerFSM._Audio_玩家音效.PlayOneShot(_playerFSM._AudioC_狮吼功);
        // The cooldown and duration are packed into one Vector2 as x and y for listeners of the
        // 狮吼功 event.
        MonoSingleton<EventCentre>.Instance.Trigger<Vector2>(EventName.狮吼功, new Vector2(_狮吼功_冷却时间, _狮吼功_持续时间));
        _Animator.Play("狮吼功");
        _狮吼功音波 = Object.Instantiate(_playerFSM._狮吼功音波Prefab, _playerFSM._Tsf_狮吼功音波位置);
        _rigidbody2D.velocity = Vector2.zero;
        _狮吼功_持续时间Timer = 0f;
        // Kinematic keeps other bodies from pushing the player during the roar. OnExit switches it
        // back to Dynamic.
        _rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        foreach (var baby in LevelManager.Instance.F_获得普通小孩())
        {
            switch (baby._当前阶段)
            {
                case BabyFSM_Commod.Enum_普通小孩阶段.睡眠:
                    // Sleeping babies go through their own environment hook instead of getting a
                    // flat add on the clamped setter.
                    baby.F_被环境影响困意值(5f);
                    break;
                case BabyFSM_Commod.Enum_普通小孩阶段.躁动:
                    baby._困意值 += 10f;
                    break;
                case BabyFSM_Commod.Enum_普通小孩阶段.兴奋:
                    baby._困意值 += 20f;
                    break;
            }
            // Every normal baby is paused, whatever its stage.
            baby.F_暂停行为();
        }
        foreach (var baby in LevelManager.Instance.F_获得Boss小孩())
        {
            baby.F_暂停行为();
        }

    }

    public override void OnExit()
    {
        _rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        if (_狮吼功音波 != null)
        {
            Object.Destroy(_狮吼功音波);
            _狮吼功音波 = null;
        }
    }

    public override void OnUpdate()
    {
        _狮吼功_持续时间Timer += Time.deltaTime;
        // The roar ends as soon as 3 s of frames have added up.
        if (_狮吼功_持续时间Timer >= _狮吼功_持续时间)
        {
            F_狮吼功结束();
        }
    }
    void F_狮吼功结束()
    {
        // The state change comes before the resume loop, and the stage bonuses below are applied a
        // second time.
        _playerFSM.ChangeState(Enum_PlayerState.正常移动);
        foreach (var baby in LevelManager.Instance.F_获得普通小孩())
        {
            switch (baby._当前阶段)
            {
                case BabyFSM_Commod.Enum_普通小孩阶段.睡眠:
                    baby.F_被环境影响困意值(5f);
                    break;
                case BabyFSM_Commod.Enum_普通小孩阶段.躁动:
                    baby._困意值 += 10f;
                    break;
                case BabyFSM_Commod.Enum_普通小孩阶段.兴奋:
                    baby._困意值 += 20f;
                    break;
            }
            baby.F_继续行为();
        }
        foreach (var baby in LevelManager.Instance.F_获得Boss小孩())
        {
            baby.F_继续行为();
        }
    }
}
