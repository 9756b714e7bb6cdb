/*
 * Runs one level of the game scene. Awake indexes the child data by state. Start picks the current
 * level from MySceneManager, spawns its prefab and gives every child a random bed and avatar plus
 * the level's starting sleepiness. Update adds play time, fatigue and score each frame, sends them
 * to Panel_InGame and ends the level either on full fatigue or when time runs out. The two end
 * methods share one guard, so the level ends only once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game scene manager: builds the level, counts play time, fatigue and score, and ends the level.
/// </summary>
public class GameManager : MonoSingleton_Common<GameManager>
{
    [Header("数据")]
    public MyBabyDataSO _MyBabyDataSO;
    public My其他数据SO _其他数据;
    public AssetsSO _MyAssets;
    /// <summary>
    /// Filled in Awake from _MyBabyDataSO; if a state appears twice, the later row wins.
    /// </summary>
    public Dictionary<Enum_BabyState, BabyData> _Dict_BabyState_Data;

    [Header("彩蛋")]
    public GameObject _彩蛋碎片Prefab;
    public List<Sprite> _List_彩蛋碎片图案;
    public bool _椅子爆彩蛋;
    public bool _垃圾桶爆彩蛋;
    public bool _贪玩爆彩蛋;
    public float _贪玩丢彩蛋概率步长 = 0.1f;

    [Header("其他")]
    public bool _困意值保持开启;
    public int _捣蛋人数上限 = 1;
    public float _测试减少疲惫值 = 20;

    [Header("音效")]
    public AudioSource _AudioS;
    public AudioClip _AudioC_摇动家具;

    [HideInInspector] public bool _教程中;
    [HideInInspector] public float _得分;
    [HideInInspector] public int _当前的捣蛋人数;
    [HideInInspector] public bool _贪玩已丢出彩蛋;
    public float _贪玩丢彩蛋概率 { get; private set; }
    /// <summary>
    /// With the default limit of 1, a count of 0 allows another troublemaker and a count of 1 does
    /// not.
    /// </summary>
    public bool _能否继续生成捣蛋鬼 => _当前的捣蛋人数 < _捣蛋人数上限;
    public bool _贪玩有概率丢出彩蛋 => _贪玩爆彩蛋 && !_贪玩已丢出彩蛋;

    public float _疲惫值 { get; private set; }
    public float _游戏时长 { get; private set; }
    public bool _游戏已结束 { get; private set; }
    public LevelManager _LevelManager { get; private set; }
    public C_Level_Data _LevelData { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        _Dict_BabyState_Data = new Dictionary<Enum_BabyState, BabyData>();
        foreach (var item in _MyBabyDataSO._BabyState_BabyData)
        {
            _Dict_BabyState_Data[item._babyState] = item._BabyData;
        }
    }

    void Start()
    {
        int 关卡 = MySceneManager.Instance._当前关卡;
        _LevelData = MySceneManager.Instance._MyLevelData._Level_Data[关卡];
        _LevelManager = Instantiate(_MyAssets._Levels[关卡]);
        // The beds listed their children in Awake, so bosses that unparent themselves on init are
        // still found.
        foreach (var baby in _LevelManager.F_获得全部包括Boss小孩())
        {
            var bed_Asset = _MyAssets._Bed_Asset[Random.Range(0, _MyAssets._Bed_Asset.Count)];
            var baby_Asset = _MyAssets._Baby_Asset[Random.Range(0, _MyAssets._Baby_Asset.Count)];
            baby.F_初始化被子头像等(bed_Asset, baby_Asset, _LevelData._初始困意值);
        }
        Debug.Log("开始关卡" + 关卡);
    }

    void Update()
    {
        // During the tutorial and after the end, the clock, fatigue and score all stay frozen.
        if (_游戏已结束 || _教程中)
            return;
        // Only the play clock checks the static pause flag; the fatigue and score below still use
        // Time.deltaTime.
        if (!MySceneManager._是暂停时间)
            _游戏时长 += Time.deltaTime;

        float p = F_总困意值百分比();
        float 限制 = _LevelData._总困意值百分比低于x开始累计疲惫值;
        if (p < 限制)
        {
            // Each full 5 points under the limit adds the extra amount per second.
            int 档 = Mathf.FloorToInt((限制 - p) / 5f);
            // First level: limit 55 and mean 43 give (55-43)/5 = 2.4, floored to 2, so fatigue
            // grows by 0.5 + 0.25*2 = 1 per second; just under the limit the tier is 0 and the
            // rate is the base 0.5.
            _疲惫值 += (_LevelData._疲惫值增长下限 + _LevelData._总困意值百分比每低于限制5点多加x疲惫值 * 档) * Time.deltaTime;
        }
        // Score grows by the mean sleepiness each second: staying at 80 for 2 seconds adds 160.
        _得分 += p * Time.deltaTime;

        Panel_InGame.Instance.F_设置游戏中ui信息(_得分, _疲惫值, _LevelData._疲惫值失败值, _游戏时长, _LevelData._本局游戏时长, p / 100f);

        // Failure is checked first, so a frame that both fills fatigue and reaches the time limit
        // loses the level.
        if (_疲惫值 >= _LevelData._疲惫值失败值)
            F_游戏失败();
        else if (_游戏时长 >= _LevelData._本局游戏时长)
            F_安静结束();
    }

    /// <summary>
    /// Mean sleepiness of every child in the level, bosses included, 0–100.
    /// </summary>
    public float F_总困意值百分比()
    {
        var babys = _LevelManager.F_获得全部包括Boss小孩();
        // A level with no children counts as fully asleep, so it never builds fatigue.
        if (babys.Count == 0)
            return 100;
        float sum = 0;
        foreach (var baby in babys)
            sum += baby._困意值;
        return sum / babys.Count;
    }

    void F_游戏失败()
    {
        if (_游戏已结束)
            return;
        _游戏已结束 = true;
        Debug.Log("游戏失败：疲惫值已满");
        Panel_InGame.Instance.F_游戏结束(Enum_游戏结束.失败, false);
    }

    void F_安静结束()
    {
        if (_游戏已结束)
            return;
        _游戏已结束 = true;
        int 关卡 = MySceneManager.Instance._当前关卡;
        int 下一关 = 关卡 + 1;
        bool 有下一关 = false;
        // Unlocking needs at least one star and a next index inside both the level data and the
        // level prefab lists; with 8 levels, finishing index 7 gives 下一关 = 8 and nothing is
        // unlocked.
        if (Panel_InGame.Instance.F_得到当前星星数量() >= 1)
        {
            有下一关 = 下一关 < MySceneManager.Instance._MyLevelData._Level_Data.Count && 下一关 < _MyAssets._Levels.Count;
            if (有下一关)
                MySceneManager.Instance.F_解锁关卡(下一关);
        }
        Debug.Log("游戏结束：时间到，有下一关=" + 有下一关);
        Panel_InGame.Instance.F_游戏结束(Enum_游戏结束.安静结束, 有下一关);
    }

    public void F_增加疲惫值(float val)
    {
        _疲惫值 += val;
    }

    public void F_Test_游戏胜利()
    {
        F_安静结束();
    }

    public void F_Test_减少疲惫值()
    {
        // Clamped at 0, so a test cut larger than the current fatigue leaves exactly 0.
        _疲惫值 = Mathf.Max(0, _疲惫值 - _测试减少疲惫值);
    }

    public void F_添加贪玩丢彩蛋概率()
    {
        // Capped at 1: with the 0.1 step, the tenth call reaches certainty and later calls change
        // nothing.
        _贪玩丢彩蛋概率 = Mathf.Min(1, _贪玩丢彩蛋概率 + _贪玩丢彩蛋概率步长);
    }

    public void F_Play摇动家具()
    {
        _AudioS.PlayOneShot(_AudioC_摇动家具);
    }
}
