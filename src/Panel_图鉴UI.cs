/*
 * Pages through a collection book using a static page index, which is shared across instances and
 * kept while the panel is closed. The previous and next buttons play a flip sound, change the
 * index, and then call F_显示当前页面. That method clamps the index, hides whichever arrow sits at an
 * end, and activates only the current page.
 */
using System.Buffers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Panel_图鉴UI : MonoBehaviour
{
    public Button _Btn_上一页;
    public Button _Btn_下一页;
    public Button _Btn_关闭图鉴;
    public AudioSource _AudioS_UISFX;
    public AudioClip _AudioC_UI_图标;
    public AudioClip _AudioC_UI_翻页;

    public List<GameObject> _List_图鉴页面;

    public static int _当前页数;
    // Start is called before the first frame update
    void Start()
    {
        // This source ignores AudioListener.pause, so button sounds still play while game audio is
        // paused.
        _AudioS_UISFX.ignoreListenerPause = true;

        _Btn_上一页.onClick.AddListener(() =>
        {
            _AudioS_UISFX.PlayOneShot(_AudioC_UI_翻页);
            _当前页数--;
            F_显示当前页面();
        });
        _Btn_下一页.onClick.AddListener(() =>
        {
            _AudioS_UISFX.PlayOneShot(_AudioC_UI_翻页);
            _当前页数++;
            F_显示当前页面();
        });
        _Btn_关闭图鉴.onClick.AddListener(() =>
        {
            _AudioS_UISFX.PlayOneShot(_AudioC_UI_图标);
            gameObject.SetActive(false);
        });

        gameObject.SetActive(false);
    }

    public void F_显示当前页面()
    {
        // Both arrows are shown first and then hidden at the ends; with a single page, both end up
        // hidden.
        _Btn_上一页.gameObject.SetActive(true);
        _Btn_下一页.gameObject.SetActive(true);

        // Out-of-range indexes are pulled back here; with 3 pages, an index of 5 becomes 2 and −1
        // becomes 0.
        _当前页数 = Mathf.Clamp(_当前页数, 0, _List_图鉴页面.Count - 1);
        if(_当前页数 == 0)
        {
            _Btn_上一页.gameObject.SetActive(false);
        }
        if (_当前页数 == _List_图鉴页面.Count - 1)
        {
            _Btn_下一页.gameObject.SetActive(false);
        }
        for (int i = 0; i < _List_图鉴页面.Count; i++)
        {
            _List_图鉴页面[i].SetActive(i == _当前页数);
        }
    }
}
