/*
 * Turns the needle from -90° at 0 through 0° at 0.5 to +90° at 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_InGame_Main_进度条_舒适度 : Panel_InGame_Main_进度条
{
    [SerializeField] private Transform _Tsf_指针;
    public override void F_设置进度条(float 进度百分比)
    {
        _Tsf_指针.localEulerAngles = new Vector3(0, 0, ((进度百分比 * 2) - 1) * 90f);
    }
}
