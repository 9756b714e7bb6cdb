/*
 * Runs the in-game HUD. Each update fills the noise bar and the comfort gauge and writes the score
 * and a clock. The star count comes from the tiredness bar cast to the noise-count type. Start
 * links the pause button and hands the on-screen joystick to the input singleton.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_InGame_Main : MonoBehaviour
{
    [SerializeField] protected Panel_InGame _Panel_InGame;
    [SerializeField] private TextMeshProUGUI _Text_得分;
    [SerializeField] private TextMeshProUGUI _Text_时间;

    [Header("按钮")]
    [SerializeField] private Button _Btn_暂停;

    [Header("--舒适度--疲惫值--")]
    [SerializeField] private Panel_InGame_Main_进度条 _疲惫值Controller;
    [SerializeField] private Panel_InGame_Main_进度条 _舒适度Controller;

    [Header("虚拟摇杆")]
    [SerializeField] private FloatingJoystick _mFloatingJoystick;

    [Header("奖励界面")]
    [SerializeField] private Panel_InGame_Main_奖励界面 _奖励界面;
    public void F_显示奖励界面(int 碎片ID)
    {
        _奖励界面.F_显示(碎片ID);
    }

    public int F_得到当前星星数量()
    {
        // A bar of any other type in _疲惫值Controller makes this cast throw InvalidCastException.
        return ((Panel_InGame_Main_进度条_吵闹计数)_疲惫值Controller).F_得到当前星星数量();
    }

    #region 初始化

    private void Start()
    {
        Time.timeScale = 1;
        _Btn_暂停.onClick.AddListener(() => _Panel_InGame.F_暂停游戏());

        InputContrl.Instance._FloatingJoystick = _mFloatingJoystick;
    }
    #endregion

    public void F_设置游戏中ui信息(float 得分, float 吵闹计数, float 最大吵闹计数, float 游戏时长, float 总时长, float 总困意值百分比)
    {
        // The bar shows the remaining margin, so 30 of a 100 maximum gives 0.7; a maximum of 0
        // gives an infinite or NaN fraction.
        _疲惫值Controller.F_设置进度条(1 - (吵闹计数 / 最大吵闹计数));
        _舒适度Controller.F_设置进度条(总困意值百分比);

        _Text_得分.text = "得分：" + 得分.ToString("F0");
        // Elapsed time maps onto minutes 720 to 840, a 12:00 to 14:00 clock; half the total gives
        // 720 + 60 = 780, shown as "13:00".
        int 游戏时长换算时间 = 720 + (int)((游戏时长 / 总时长) * 120);
        _Text_时间.text = (游戏时长换算时间 / 60).ToString("00") + ":" + (游戏时长换算时间 % 60).ToString("00");
    }
}
