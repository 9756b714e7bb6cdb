/*
 * Links the player to its buttons and shared effects. Start wires the interact, item and punch
 * buttons to whatever state is current, and the skill button to the roar. The mediator also counts
 * down the roar cooldown, keeps the purity-source count and pull settings that F_PlayerMove reads,
 * and starts parent calls.
 */
using UnityEngine;

/// <summary>
/// 玩家中介：操作按钮、狮吼功冷却、纯度源、牵引和家长电话
/// </summary>
public class PlayerMediator : MonoSingleton_Common<PlayerMediator>
{
    public PlayerFSM _Player;
    [Header("操作按钮")]
    public C_操作按钮 _Btn_交互;
    public C_操作按钮 _Btn_道具;
    public C_操作按钮 _Btn_出拳;
    public C_操作按钮 _Btn_技能;

    [HideInInspector] public float _狮吼功冷却剩余;
    public int _纯度源数量 { get; private set; }
    public bool _有纯度源 => _纯度源数量 > 0;
    [HideInInspector] public bool _开启牵引;
    [HideInInspector] public Vector3 _牵引点;
    [HideInInspector] public float _牵引力度;

    void Start()
    {
        // With the default data the first roar is locked for 10 seconds after the level starts.
        _狮吼功冷却剩余 = GameManager.Instance._其他数据._幼师_狮吼功初始CD;
        // The lambdas read currState on every press, so each press reaches the state active at
        // that moment.
        _Btn_交互._按下 += () => _Player.currState.F_Down_交互按钮();
        _Btn_道具._按下 += () => _Player.currState.F_Down_道具按钮();
        _Btn_出拳._按下 += () => _Player.currState.F_Down_出拳按钮();
        _Btn_技能._按下 += F_释放狮吼功;
    }

    void Update()
    {
        if (_狮吼功冷却剩余 > 0f)
        {
            // Clamped so the remaining time stops at 0 and the check below can use > 0.
            _狮吼功冷却剩余 = Mathf.Max(0f, _狮吼功冷却剩余 - Time.deltaTime);
        }
    }

    void F_释放狮吼功()
    {
        if (!_Player.currState._能否释放狮吼功)
        {
            Debug.LogWarning("按下技能键----当前状态不能释放狮吼功");
            return;
        }
        if (_狮吼功冷却剩余 > 0f)
        {
            Debug.LogWarning($"按下技能键----狮吼功冷却中{_狮吼功冷却剩余:F1}秒");
            return;
        }
        // The cooldown restarts before the state change, so a second press during the roar is
        // refused.
        _狮吼功冷却剩余 = GameManager.Instance._其他数据._幼师_狮吼功CD;
        _Player.ChangeState(Enum_PlayerState.狮吼功);
    }

    public void F_增加纯度源()
    {
        _纯度源数量++;
    }
    public void F_减少纯度源()
    {
        // Never drops below 0, so extra removals are ignored.
        if (_纯度源数量 > 0)
            _纯度源数量--;
    }

    public void F_设置牵引点(Vector3 点, float 力度)
    {
        _牵引点 = 点;
        _牵引力度 = 力度;
    }

    /// <summary>
    /// 能接电话时接听，玩家进入家长咨询
    /// </summary>
    public void F_家长咨询开始(float time)
    {
        if (!_Player.currState._能否接电话)
        {
            Debug.LogWarning("当前状态不能接电话");
            return;
        }
        _Player._家长咨询时间 = time;
        _Player.ChangeState(Enum_PlayerState.家长咨询);
        // Listeners hear of the call only after the player has entered 家长咨询, and they get the same
        // duration.
        EventCentre.Instance.Trigger<float>(EventName.接听电话, time);
    }
}
