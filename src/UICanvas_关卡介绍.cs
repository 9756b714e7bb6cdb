/*
 * Shows a level introduction by setting its text and fading the canvas group to full opacity over
 * 0.5 s. Hiding fades it out over 0.5 s, or with 直接关闭 removes it at once.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UICanvas_关卡介绍 : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _Text_关卡介绍;
    [SerializeField] CanvasGroup _CG;
    public void F_显示(string str)
    {
        F_设置关卡介绍文字(str);
        Debug.LogError("F_显示关卡介绍");
        _CG.DOFade(1f,0.5f);
    }
    public void F_隐藏(bool 直接关闭 = false)
    {
        Debug.LogError("F_隐藏关卡介绍");
        if (直接关闭)
        {
            // Any running fade is killed first, so a fade-in still in progress can't raise the
            // alpha again after it is set to 0.
            _CG.DOKill();
            _CG.alpha = 0;
        }
        else
        {
            _CG.DOFade(0f, 0.5f);
        }
    }

    public void F_设置关卡介绍文字(string str)
    {
        _Text_关卡介绍.text = str;
    }
}
