/*
 * Wires the main menu's buttons and volume sliders to the handlers on Panel_MainMenu, and connects
 * the quit button to Application.Quit. The BGM and SFX buttons each play the UI click sound and
 * toggle the visibility of their own slider through a private flag. Both sliders are loaded from
 * AudioManager before their change listeners are attached. At the end of Start the panel is made
 * visible and able to take input, and both sliders begin hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Panel_MainMenu_Main : MonoBehaviour
{
    [SerializeField]
    CanvasGroup _CG_Panel;
    [SerializeField]
    Button _Btn_Start;
    [SerializeField]
    Button _Btn_Quit;

    [SerializeField]
    Panel_MainMenu _MainMenu;

    [SerializeField] Button _Btn_BGM;
    [SerializeField] Slider _Slider_BGM;


    [SerializeField] Button _Btn_SFX;
    [SerializeField] Slider _Slider_SFX;


    [SerializeField] Button _Btn_充值;
    [SerializeField] Button _Btn_作者;
    [SerializeField] Button _Btn_教学;

    private bool _是否显示BGM音量条 = false;
    private bool _是否显示SFX音量条 = false;

    private void Start()
    {
        _Btn_Start.onClick.AddListener(_MainMenu.F_Btn_Start);
        _Btn_Quit.onClick.AddListener(F_Btn_Quit);

        #region BGM UI
        _Btn_BGM.onClick.AddListener(() =>
        {
            _MainMenu.F_Play_AudioC_UI_图标();
            _是否显示BGM音量条 = !_是否显示BGM音量条;
            _Slider_BGM.gameObject.SetActive(_是否显示BGM音量条);
        });

        _Btn_SFX.onClick.AddListener(() =>
        {
            _MainMenu.F_Play_AudioC_UI_图标();
            _是否显示SFX音量条 = !_是否显示SFX音量条;
            _Slider_SFX.gameObject.SetActive(_是否显示SFX音量条);
        });
        // Assigning the values before the listeners are added means loading the saved volumes does
        // not call the volume handlers.
        _Slider_BGM.value = AudioManager.Instance._BGM_Volume;
        _Slider_SFX.value = AudioManager.Instance._SFX_Volume;
        _Slider_BGM.onValueChanged.AddListener(_MainMenu.F_Slider_BGM);
        _Slider_SFX.onValueChanged.AddListener(_MainMenu.F_Slider_SFX);
        _Btn_充值.onClick.AddListener(_MainMenu.F_Btn_充值);
        _Btn_作者.onClick.AddListener(_MainMenu.F_Btn_作者);
        _Btn_教学.onClick.AddListener(_MainMenu.F_Btn_教学);
        #endregion

        _CG_Panel.alpha = 1;
        _CG_Panel.blocksRaycasts = true;

        // Resetting the flags together with hiding the sliders keeps them in step, so the first
        // button click always shows the slider.
        _是否显示BGM音量条 = false;
        _是否显示SFX音量条 = false;
        _Slider_BGM.gameObject.SetActive(false);
        _Slider_SFX.gameObject.SetActive(false);
    }

    public void F_Btn_Quit()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
}
