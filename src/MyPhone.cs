/*
 * Phone UI: clicks trigger the 点击电话 event. F_来电显示 scales the phone to 1.5, shakes it in an endless
 * tween and cycles sprites from index 1 every 0.25 s. F_接听电话 kills the shake, restores the Awake
 * position, stops the cycle and scales back to 1. F_启动手机_黑屏 shows sprite 0 at scale 1.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MyPhone : MonoBehaviour, IPointerClickHandler
{
    public Image _Img_MyPhone;
    public Sprite[] _MyPhoneSprite;
    Tween _震动手机;
    Vector2 StartPos;
    Coroutine _Coroutine_手机来电显示;
    void Awake()
    {
        // Saved so answering can undo the position drift left by the shake.
        StartPos = transform.position;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MonoSingleton<EventCentre>.Instance.Trigger(EventName.点击电话);
    }

    public void F_启动手机_黑屏()
    {
        _Img_MyPhone.sprite = _MyPhoneSprite[0];
        gameObject.SetActive(true);
        transform.localScale = Vector3.one;
    }

    //抖动手机，动态显示图片
    public void F_来电显示()
    {
        F_震动并放大手机();
        _Coroutine_手机来电显示 = StartCoroutine(Coroutine_手机来电图片更换());
    }

    public void F_震动并放大手机()
    {
        transform.DOScale(1.5f, 0.5f);
        _震动手机 = transform.DOShakePosition(1.98f, new Vector2(5, 5), 10, 90).SetLoops(-1).SetEase(Ease.OutQuint);
    }
    IEnumerator Coroutine_手机来电图片更换()
    {
        int index = 1;
        int len = _MyPhoneSprite.Length;
        while (true)
        {
            _Img_MyPhone.sprite = _MyPhoneSprite[index];
            // Wraps to 1 so sprite 0, the dark screen, is skipped; with 3 sprites the cycle is
            // 1,2,1,2.
            if (++index == len) { index = 1; }
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void F_接听电话()
    {
        //震动恢复
        if (_震动手机 != null)
        {
            _震动手机.Kill();
            _震动手机 = null;
        }
        // Killing the shake leaves the phone wherever it was, so the saved position is restored.
        transform.position = StartPos;
        //动态显示设为空 变大恢复
        if (_Coroutine_手机来电显示 != null) { StopCoroutine(_Coroutine_手机来电显示); }
        _Coroutine_手机来电显示 = null;

        transform.DOScale(1f, 0.5f);
    }
    void OnDestroy()
    {
        // Kills the scale and shake tweens so they do not outlive the object.
        transform.DOKill();
    }
}
