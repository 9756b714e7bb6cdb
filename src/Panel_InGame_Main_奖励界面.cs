/*
 * Shows a popup for a collected fragment. F_显示 freezes the game, pauses audio and fades the panel
 * in. The confirm button sets timeScale back to 1, unpauses audio and fades the panel out. Both
 * fades use SetUpdate(true), so they run on unscaled time and still finish while timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_InGame_Main_奖励界面 : MonoBehaviour
{
    public Transform _Tsf_旋转背景;

    public Button _Btn_确认获取;

    public Image _Img_碎片;
    public RectTransform _RTsf_碎片;

    public CanvasGroup _CG;

    private void Start()
    {
        _Btn_确认获取.onClick.AddListener(() =>
        {
            _CG.blocksRaycasts = false;
            // Confirming always resumes at timeScale 1, whatever it was before the popup.
            Time.timeScale = 1;
            AudioListener.pause = false;
            _CG.DOFade(0,0.25f).SetUpdate(true);
        });
        _CG.alpha = 0;
        _CG.blocksRaycasts = false;
    }

    public void F_显示(int 碎片ID)
    {
        Time.timeScale = 0;
        AudioListener.pause = true;
        // Fragment IDs start at 1, so ID 1 reads element 0.
        _Img_碎片.sprite = GameManager.Instance._List_彩蛋碎片图案[碎片ID - 1];
        // The display size is the sprite's pixel rect times 25, so a 16×12 sprite becomes 400×300.
        _RTsf_碎片.sizeDelta = new Vector2(_Img_碎片.overrideSprite.rect.width, _Img_碎片.overrideSprite.rect.height) * 25;
        _CG.blocksRaycasts = true;
        _CG.DOFade(1, 0.25f).SetUpdate(true);
    }
}
