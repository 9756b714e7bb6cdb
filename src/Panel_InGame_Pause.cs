/*
 * Runs the pause menu. Resume calls F_继续游戏. Retry and home set _是返回主页, then call Panel_InGame with
 * isPause true, so the pause exit animation plays. F_设置得分 writes the rounded score when the game
 * pauses.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_InGame_Pause : MonoBehaviour
{
    [SerializeField] protected Panel_InGame _Panel_InGame;

    [Header("按钮")]
    [SerializeField] private Button _Btn_继续游戏;
    [SerializeField] private Button _Btn_再来一次;
    [SerializeField] private Button _Btn_返回主页;

    [Header("得分")]
    [SerializeField] private TextMeshProUGUI _Text_得分;

    #region 逻辑

    private void Start()
    {
        _Btn_继续游戏.onClick.AddListener(() => _Panel_InGame.F_继续游戏());
        _Btn_再来一次.onClick.AddListener(() =>
        {
            MySceneManager.Instance._是返回主页 = false;
            _Panel_InGame.F_再来一次(true);
        });
        _Btn_返回主页.onClick.AddListener(() =>
        {
            MySceneManager.Instance._是返回主页 = true;
            _Panel_InGame.F_返回主页(true); 
        });
    }

    public void F_设置得分()
    {
        _Text_得分.text = "得分：" + GameManager.Instance._得分.ToString("F0");
    }
    #endregion
}
