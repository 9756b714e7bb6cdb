/*
 * Handles one star marker. It sits at 300 units times its fraction along the bar, so 0.5 puts it
 * at x = 150. When lost, it grows to 1.3 over 0.2 s, plays the parent panel's lost-star clip,
 * shrinks to 0 over 0.3 s, then deactivates.
 */
using DG.Tweening;
using UnityEngine;

public class Panel_InGame_Main_进度条_吵闹计数_小星星 : MonoBehaviour
{
    public GameObject _GO小星星;
    public RectTransform _RTsf;

    private Panel_InGame panel_InGame;
    private void Start()
    {
        panel_InGame = GetComponentInParent<Panel_InGame>();
    }

    public void F_设置当前星星位置(float 百分比位置)
    {
        _RTsf.anchoredPosition = new Vector2(300 * 百分比位置, 0);
    }

    public void F_失去小星星()
    {
        _GO小星星.transform.DOScale(1.3f, 0.2f).OnComplete(() =>
        {
            panel_InGame._AudioS_UISFX.PlayOneShot(panel_InGame.UI_损失星星);
            _GO小星星.transform.DOScale(0, 0.3f).OnComplete(() =>
            {
                _GO小星星.SetActive(false);
            });
        });
    }
}
