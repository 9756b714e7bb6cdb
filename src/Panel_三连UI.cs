/*
 * Runs a "like" panel that loads the saved "已三连" flag into a static. If the flag is set, the panel
 * shows the success object. Otherwise a button click plays the animation and saves the flag. Press
 * and release events change the animator speed. The close buttons hide the panel, and the panel
 * hides itself at the end of Start.
 */
using System.Buffers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Panel_三连UI : MonoBehaviour
{
    public static bool _已三连;
    public Animator _Ani;

    public EventTrigger _Btn_点赞;
    public Button _Btn_点赞Btn;
    public Button _Btn_关闭1;
    public Button _Btn_关闭2;

    public GameObject _GO_三连成功;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0, so a fresh install counts as not yet done.
        _已三连 = PlayerPrefs.GetInt("已三连", 0) == 1;
        if (_已三连)
        {
            _GO_三连成功.SetActive(true);
        }
        else
        {
            // The click listener is only added when the flag was not set at startup.
            _Btn_点赞Btn.onClick.AddListener(() =>
            {
                _Ani.Play("三连动画");
                PlayerPrefs.SetInt("已三连", 1);
            });
        }
        _Btn_关闭1.onClick.AddListener(() => gameObject.SetActive(false));
        _Btn_关闭2.onClick.AddListener(() => gameObject.SetActive(false));

        // The listeners are already attached, so the panel can be reopened later without running
        // Start again.
        gameObject.SetActive(false);
    }

    public void MyPointerDown(BaseEventData data)
    {
        _Ani.Play("三连动画");
        _Ani.speed = 1;
    }
    public void MyPointerUp(BaseEventData data)
    {
        _Ani.speed = -1;
    }

}
