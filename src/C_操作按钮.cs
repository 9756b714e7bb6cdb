/*
 * Calls every subscriber of _按下 as soon as a pointer goes down on this object, and shows or hides
 * the button by switching its GameObject on or off.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 游戏中的操作按钮，按下即触发
/// </summary>
public class C_操作按钮 : MonoBehaviour, IPointerDownHandler
{
    public event Action _按下;

    public void OnPointerDown(PointerEventData eventData)
    {
        _按下?.Invoke();
    }

    public void F_显示()
    {
        gameObject.SetActive(true);
    }
    public void F_隐藏()
    {
        gameObject.SetActive(false);
    }
}
