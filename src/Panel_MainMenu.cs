/*
 * Runs the main menu. Start unpauses time and audio, plays a random looping BGM track and starts
 * two coroutines that play random ambient clips with gaps. It then binds three toggles to static
 * settings on MySceneManager and refreshes the level buttons. Entering a level takes two steps:
 * F_进入教室 plays the animation, rings a bell and shows the level intro; F_Ani_进入教室 loads the level.
 * The volume sliders write into AudioManager.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_MainMenu : MonoBehaviour
{
    #region 音频
    public System.Collections.Generic.List<AudioClip> _AudioCs_BGM;
    public System.Collections.Generic.List<AudioClip> _AudioCs_BGN;
    public System.Collections.Generic.List<AudioClip> _AudioCs_BGN_Car;

    public AudioClip _AudioC_午休铃声;
    public AudioClip _AudioC_开始游戏;
    public AudioClip _AudioC_UI_图标;
    public AudioSource _AudioS_BGM;
    public AudioSource _AudioS_BGN;
    public AudioSource _AudioS_BGN_Car;
    public AudioSource _AudioS_UISFX;
    #endregion

    [SerializeField] private Panel_MainMenu_Main _PM_MainMenu;
    [SerializeField] private Panel_MainMenu_Level _PML_关卡选择;
    [SerializeField] private Animator _Ani;

    [SerializeField] private Toggle _Tog_表情是红色;
    [SerializeField] private Toggle _Tog_是暂停时间;
    [SerializeField] private Toggle _Tog_开启颤动;

    #region 初始化
    private void Start()
    {
        AudioListener.pause = false;
        Time.timeScale = 1;

        _AudioS_BGM.clip = _AudioCs_BGM[UnityEngine.Random.Range(0, _AudioCs_BGM.Count)];
        _AudioS_BGM.loop = true;
        _AudioS_BGM.Play();
        // Both coroutines loop forever; Unity stops them when this object is destroyed.
        StartCoroutine(F_Play_BGM());
        StartCoroutine(F_Play_BGN_Car());
        // Each toggle gets its stored value before its listener is added, so this first assignment
        // writes nothing back.
        _Tog_表情是红色.isOn = MySceneManager._是红色表情;
        _Tog_表情是红色.onValueChanged.AddListener((bool b) => MySceneManager._是红色表情 = b);
        _Tog_是暂停时间.isOn = MySceneManager._是暂停时间;
        _Tog_是暂停时间.onValueChanged.AddListener((bool b) => MySceneManager._是暂停时间 = b);
        _Tog_开启颤动.isOn = MySceneManager._开启颤动;
        _Tog_开启颤动.onValueChanged.AddListener((bool b) => MySceneManager._开启颤动 = b);
        _Ani.Play("主菜单");
        _PML_关卡选择.F_设置关卡选择();
    }

    /// <summary>
    /// Each pass plays a random clip from _AudioCs_BGN on the BGN source, then waits its length
    /// plus 5 to 25 s; a 40 s clip with a 12 s roll starts the next one 52 s later.
    /// </summary>
    private IEnumerator F_Play_BGM()
    {
        _AudioS_BGN.loop = false;
        while (true)
        {
            _AudioS_BGN.clip = _AudioCs_BGN[UnityEngine.Random.Range(0, _AudioCs_BGN.Count)];
            _AudioS_BGN.Play();
            yield return new WaitForSeconds(_AudioS_BGN.clip.length + UnityEngine.Random.Range(5f, 25f));
        }
    }
    /// <summary>
    /// Works like F_Play_BGM, using the car clip list and source.
    /// </summary>
    private IEnumerator F_Play_BGN_Car()
    {
        _AudioS_BGN_Car.loop = false;
        while (true)
        {
            _AudioS_BGN_Car.clip = _AudioCs_BGN_Car[UnityEngine.Random.Range(0, _AudioCs_BGN_Car.Count)];
            _AudioS_BGN_Car.Play();
            yield return new WaitForSeconds(_AudioS_BGN_Car.clip.length + UnityEngine.Random.Range(5f, 25f));
        }
    }
    #endregion

    #region 逻辑

    #region 音频

    public void F_Play_AudioC_UI_图标()
    {
        _AudioS_UISFX.PlayOneShot(_AudioC_UI_图标);
    }
    #endregion

    public void F_进入教室()
    {
        _Ani.Play("进入教室");
        // The bell plays from its own object kept across scene loads, so it keeps ringing while
        // the level loads, through the UI mixer group. The object is destroyed after one clip
        // length.
        GameObject _audioobj = new GameObject();
        DontDestroyOnLoad(_audioobj);
        AudioSource _午休铃声 = _audioobj.AddComponent<AudioSource>();
        _午休铃声.outputAudioMixerGroup = _AudioS_UISFX.outputAudioMixerGroup;
        _午休铃声.ignoreListenerPause = true;
        _午休铃声.clip = _AudioC_午休铃声;
        _午休铃声.Play();
        Destroy(_audioobj, _午休铃声.clip.length);
        MySceneManager.Instance.F_显示关卡介绍();
    }

    public void F_Ani_进入教室()
    {
        MySceneManager.Instance.F_加载关卡();
    }

    public void F_Btn_Start()
    {
        _AudioS_UISFX.PlayOneShot(_AudioC_开始游戏);
        _Ani.Play("打开关卡选择");
    }
    public void F_关闭关卡选择()
    {
        F_Play_AudioC_UI_图标();
        _Ani.Play("关闭关卡选择");
    }

    /// <summary>
    /// Stores the slider value on AudioManager.
    /// </summary>
    public void F_Slider_BGM(float val)
    {
        AudioManager.Instance._BGM_Volume = val;
    }
    public void F_Slider_SFX(float val)
    {
        AudioManager.Instance._SFX_Volume = val;
    }
    #endregion

    /// <summary>
    /// Only plays the click sound.
    /// </summary>
    public void F_Btn_充值()
    {
        F_Play_AudioC_UI_图标();
    }

    public void F_Btn_作者()
    {
        F_Play_AudioC_UI_图标();
        // Opens an external web page through the platform's URL handler.
        Application.OpenURL("https://author-page.example/space");
    }

    public void F_Btn_教学()
    {
        // Writes a fixed value to the error log and replaces the system clipboard contents with a
        // fixed string.
        Debug.LogError(114514);
        GUIUtility.systemCopyBuffer = "xxxxx";
        F_Play_AudioC_UI_图标();
    }

    private void OnDestroy()
    {
        // Kills every DOTween tween, including any not started by this menu.
        DOTween.KillAll();
    }
}
