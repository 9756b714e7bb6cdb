/*
 * Punch state: entering stops the player, OnUpdate lands the hit once at 0.2 s and returns to 正常移动
 * at 0.4 s. The hit strikes the 紫色三角头 and active 椅子 found in the scene that lie within _交互距离 on
 * the facing side.
 */
using UnityEngine;

/// <summary>
/// 玩家出拳：打紫色三角头，击碎椅子
/// </summary>
public class Player_出拳 : PlayerState
{
    float _出拳Timer;
    bool _已出拳;
    const float _命中时间 = 0.2f;
    const float _出拳时长 = 0.4f;
    const float _击退速度 = 5f;

    public Player_出拳(PlayerFSM playerController, PlayerData playerData) : base(playerController, playerData)
    {
    }

    public override void OnEnter()
    {
        _出拳Timer = 0f;
        _已出拳 = false;
        _rigidbody2D.velocity = Vector2.zero;
        _playerFSM._Audio_玩家走路专属.Stop();
        _Animator.Play("出拳");
    }

    public override void OnUpdate()
    {
        _出拳Timer += Time.deltaTime;
        // _已出拳 keeps the hit to one frame, although the timer stays past 0.2 s until the state
        // ends.
        if (!_已出拳 && _出拳Timer >= _命中时间)
        {
            _已出拳 = true;
            F_出拳命中();
        }
        if (_出拳Timer >= _出拳时长)
        {
            _playerFSM.ChangeState(Enum_PlayerState.正常移动);
        }
    }

    void F_出拳命中()
    {
        foreach (var 紫角头 in Object.FindObjectsOfType<BabyFSM_紫色三角头>())
        {
            if (F_在拳头范围内(紫角头.transform.position))
            {
                紫角头.F_被攻击(GameManager.Instance._其他数据._幼师_对紫角头的伤害, _playerFSM._朝向 * _击退速度);
            }
        }
        foreach (var 椅子 in Object.FindObjectsOfType<C_椅子>())
        {
            if (椅子._GO_椅子.activeInHierarchy && F_在拳头范围内(椅子._Tsf.position))
            {
                椅子.F_被击碎();
            }
        }
    }

    //交互距离内，并且在面朝的一侧
    bool F_在拳头范围内(Vector2 pos)
    {
        Vector2 offset = pos - (Vector2)_playerFSM.transform.position;
        // A dot product of zero or more means level with or ahead of the player: facing (1,0), an
        // offset of (-0.5, 0.3) gives -0.5 and misses even inside range.
        return offset.magnitude <= _playerFSM._交互距离 && Vector2.Dot(offset, _playerFSM._朝向) >= 0f;
    }
}
