/*
 * Runs the in-game screen. Start picks a random looping BGM track, plays the intro animation and
 * subscribes to the reward event. Score and progress updates pass through to the main sub-panel.
 * Pause, game over and exit each set Time.timeScale, AudioListener.pause and an Animator state.
 * The BGM and UI sources ignore listener pause, so clicks and music still sound while the game is
 * frozen. Leaving takes two steps: a button handler sets scene-manager flags and plays an exit
 * animation, and F_Ani_退出游戏 is the separate call that asks the scene manager to leave.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Enum_游戏结束;

public class Panel_InGame : MonoSingleton_Common<Panel_InGame>
{
    /// <summary>
    /// Named states on this Animator show each screen state: start, pause, resume, game over and
    /// the two exit animations.
    /// </summary>
    [SerializeField] protected Animator _Ani;

    [SerializeField] protected Panel_InGame_Main _InGame_Main;
    [SerializeField] protected Panel_InGame_GameOver _InGame_GameOver;
    [SerializeField] protected Panel_InGame_Pause _InGame_Pause;

    #region 音频
    public AudioClip _AudioC_UI_暂停;
    public AudioClip _AudioC_UI_图标;
    public AudioClip UI_吵闹分数进阶;
    public AudioClip UI_损失星星;
    public AudioClip UI_打开弹窗;
    /// <summary>
    /// Start indexes this list with a random int, so an empty list makes that index out of range.
    /// </summary>
    public System.Collections.Generic.List<AudioClip> _AudioCs_BGM;
    /// <summary>
    /// The game-over panel indexes this by result: 0 perfect, 1 pass, 2 fail.
    /// </summary>
    public System.Collections.Generic.List<AudioClip> _AudioCs_结束;
    public AudioSource _AudioS_BGM;
    public AudioSource _AudioS_UISFX;
    #endregion

    #region 其他
    [SerializeField] private Button _Btn_游戏胜利;
    [SerializeField] private Button _Btn_减少疲惫值;
    [SerializeField] private Toggle _Tog_是暂停时间;
    #endregion

    #region 游戏信息
    public int F_得到当前星星数量()
    {
        return _InGame_Main.F_得到当前星星数量();
    }
    #endregion

    #region 初始化

    private void Start()
    {
        Time.timeScale = 1;
        // The int overload of Random.Range excludes its upper bound, so the index is always 0 to
        // Count-1.
        _AudioS_BGM.clip = _AudioCs_BGM[UnityEngine.Random.Range(0, _AudioCs_BGM.Count)];
        _AudioS_BGM.loop = true;
        _AudioS_BGM.Play();

        _Ani.Play("开始游戏");
        Time.timeScale = 1;
        AudioListener.pause = false;
        _Btn_游戏胜利.onClick.AddListener(() => GameManager.Instance.F_Test_游戏胜利());
        _Btn_减少疲惫值.onClick.AddListener(() => GameManager.Instance.F_Test_减少疲惫值());
        _Tog_是暂停时间.isOn = MySceneManager._是暂停时间;
        _Tog_是暂停时间.onValueChanged.AddListener((bool b) => MySceneManager._是暂停时间 = b);
        // Without this, setting AudioListener.pause in F_暂停游戏 or F_游戏结束 would also silence the
        // music and button clicks on those screens.
        _AudioS_BGM.ignoreListenerPause = true;
        _AudioS_UISFX.ignoreListenerPause = true;
        AudioListener.pause = false;
        // OnDestroy removes the same handler, so the event centre holds no reference to this panel
        // after it is gone.
        EventCentre.Instance.Subscribe<int>("显示奖励界面", F_显示奖励界面);
    }

    #endregion

    public void F_显示奖励界面(int 碎片ID)
    {
        _InGame_Main.F_显示奖励界面(碎片ID);
        _AudioS_UISFX.PlayOneShot(UI_打开弹窗);
    }

    private void OnDestroy()
    {
        EventCentre.Instance.UnSubscribe<int>("显示奖励界面", F_显示奖励界面);
        // KillAll stops every running DOTween tween, not only this panel's.
        DOTween.KillAll();
    }

    #region 音频

    public void F_Play_AudioC_UI_图标()
    {
        _AudioS_UISFX.PlayOneShot(_AudioC_UI_图标);
    }

    #endregion

    #region 逻辑
    public void F_暂停游戏()
    {
        _AudioS_UISFX.PlayOneShot(_AudioC_UI_暂停);
        Time.timeScale = 0;
        // The score is copied onto the pause panel before its animation shows it.
        _InGame_Pause.F_设置得分();
        _Ani.Play("暂停游戏");
        AudioListener.pause = true;
    }
    public void F_继续游戏()
    {
        F_Play_AudioC_UI_图标();
        Time.timeScale = 1;
        _Ani.Play("继续游戏");
        AudioListener.pause = false;
    }
    /// <summary>
    /// isPause only picks which exit animation plays: true for the pause-menu exit, false for the
    /// game-over exit.
    /// </summary>
    public void F_返回主页(bool isPause)
    {
        F_Play_AudioC_UI_图标();
        F_退出游戏(isPause);
    }
    
    public void F_游戏结束(Enum_游戏结束 结束类型, bool 有下一关)
    {
        Time.timeScale = 0;
        // The result view and buttons are set first, then the score text, so both are in place
        // when the game-over animation starts.
        _InGame_GameOver.F_游戏结束(结束类型, 有下一关);
        _InGame_GameOver.F_设置得分();
        _Ani.Play("游戏结束");
        AudioListener.pause = true;
    }

    public void F_再来一次(bool isPause)
    {
        F_Play_AudioC_UI_图标();
        MySceneManager.Instance._是下一关 = false;
        F_退出游戏(isPause);
    }
    public void F_下一关(bool isPause)
    {
        F_Play_AudioC_UI_图标();
        // The level index goes up before the exit starts, so the scene manager sees the next level
        // when it reloads.
        MySceneManager.Instance._当前关卡++;
        MySceneManager.Instance._是下一关 = true;
        F_退出游戏(isPause);
    }

    private void F_退出游戏(bool isPause)
    {
        MySceneManager.Instance.F_隐藏关卡介绍();
        if (isPause)
        {
            _Ani.Play("暂停离开游戏");
        }
        else
        {
            _Ani.Play("结束离开游戏");
        }
    }
    /// <summary>
    /// Only this call leaves the scene; F_退出游戏 just plays the animation.
    /// </summary>
    public void F_Ani_退出游戏()
    {
        MySceneManager.Instance.F_游戏中退出游戏();
    }
    #endregion

    #region ui

    public void F_设置游戏中ui信息(float 得分, float 吵闹计数, float 最大吵闹计数, float 游戏时长, float 总时长, float 总困意值百分比)
    {
        _InGame_Main.F_设置游戏中ui信息(得分, 吵闹计数, 最大吵闹计数, 游戏时长, 总时长, 总困意值百分比);
    }
    #endregion
}
