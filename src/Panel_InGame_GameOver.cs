/*
 * Fills the result screen and wires its buttons. F_游戏结束 shows one of two button groups, by whether
 * a next level exists. It then picks a background, an end sound and a star animation from the end
 * type and the star count. F_设置得分 writes the score. Each button sets _是返回主页 on the scene manager
 * first, then calls Panel_InGame with isPause false, so the game-over exit animation plays.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Enum_游戏结束;

public class Panel_InGame_GameOver : MonoBehaviour
{
    [SerializeField] protected Panel_InGame _Panel_InGame;

    [Header("结算背景")]
    [SerializeField] protected Image _Img_结算背景;
    [SerializeField] protected Image _Img_结算背景1;
    [SerializeField] protected Image _Img_结算背景2;
    /// <summary>
    /// Indexed 0 perfect, 1 pass, 2 fail, the same index as _AudioCs_结束, so both need three
    /// entries.
    /// </summary>
    [SerializeField] protected Sprite[] _Imgs_完美_合格_失败;

    [Header("有下一关")]
    [SerializeField] protected GameObject _GO_有下一关;
    [SerializeField] protected Button _Btn_有下一关_返回主页;
    [SerializeField] protected Button _Btn_有下一关_再来一次;
    [SerializeField] protected Button _Btn_有下一关_下一关;

    [Header("无下一关")]
    [SerializeField] protected GameObject _GO_无下一关;
    [SerializeField] protected Button _Btn_无下一关_返回主页;
    [SerializeField] protected Button _Btn_无下一关_再来一次;

    [Header("得分")]
    [SerializeField] protected TextMeshProUGUI _Text_得分;

    [Header("星星星")]
    [SerializeField] protected Animator _Ani;

    #region 逻辑
    protected virtual void Start()
    {
        _Btn_有下一关_返回主页.onClick.AddListener(() =>
        {
            MySceneManager.Instance._是返回主页 = true;
            _Panel_InGame.F_返回主页(false);
        });
        _Btn_有下一关_再来一次.onClick.AddListener(() =>
        {
            MySceneManager.Instance._是返回主页 = false;
            _Panel_InGame.F_再来一次(false);
        });
        _Btn_有下一关_下一关.onClick.AddListener(() =>
        {
            MySceneManager.Instance._是返回主页 = false;
            _Panel_InGame.F_下一关(false);
        });
        _Btn_无下一关_返回主页.onClick.AddListener(() =>
        {
            MySceneManager.Instance._是返回主页 = true;
            _Panel_InGame.F_返回主页(false);
        });
        _Btn_无下一关_再来一次.onClick.AddListener(() =>
        {
            MySceneManager.Instance._是返回主页 = false;
            _Panel_InGame.F_再来一次(false);
        });
    }

    public void F_游戏结束(Enum_游戏结束 结束类型, bool 有下一关)
    {
        _GO_有下一关.SetActive(有下一关);
        _GO_无下一关.SetActive(!有下一关);
        // Only a 安静结束 end is graded by stars; any other end type uses the fail background at index
        // 2.
        if (结束类型 == Enum_游戏结束.安静结束)
        {
            int _星星个数 = _Panel_InGame.F_得到当前星星数量();
            // 3 stars gives index 0 and "完美"; 2 gives index 1 and "合格"; 1 gives index 1 and "合格1";
            // 0 or any other count gives index 1 with the "失败" animation, so a quiet end with no
            // stars still shows the pass background.
            switch (_星星个数)
            {
                case 3:
                    F_设置结算背景(0);
                    _Ani.Play("完美");
                    break;
                case 2:
                    F_设置结算背景(1);
                    _Ani.Play("合格");
                    break;
                case 1:
                    F_设置结算背景(1);
                    _Ani.Play("合格1");
                    break;
                default:
                    F_设置结算背景(1);
                    _Ani.Play("失败");
                    break;
            }
        }
        else
        {
            F_设置结算背景(2);
            _Ani.Play("失败");
        }
    }

    /// <summary>
    /// The same index picks the end sound and one sprite, which goes on all three background
    /// images.
    /// </summary>
    private void F_设置结算背景(int index)
    {
        _Panel_InGame._AudioS_UISFX.PlayOneShot(_Panel_InGame._AudioCs_结束[index]);
        _Img_结算背景.sprite = _Imgs_完美_合格_失败[index];
        _Img_结算背景1.sprite = _Imgs_完美_合格_失败[index];
        _Img_结算背景2.sprite = _Imgs_完美_合格_失败[index];
    }

    public virtual void F_设置得分()
    {
        // At level index 0 only the retry button of the has-next-level group is hidden; the
        // no-next-level retry button stays.
        if (MySceneManager.Instance._当前关卡 == 0)
        {
            _Btn_有下一关_再来一次.gameObject.SetActive(false);
        }
        // "F0" rounds to a whole number, so 1234.6 shows as 1235.
        _Text_得分.text = "得分："+ GameManager.Instance._得分.ToString("F0");
    }
    #endregion
}
