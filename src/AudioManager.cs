/*
 * Holds the BGM and SFX volumes, loads them from PlayerPrefs in Awake (default 1), saves them
 * whenever a property is set, and applies them to every AudioSource at the end of each frame.
 */
using UnityEngine;

/// <summary>
/// BGM 和音效音量（0~1），存在 PlayerPrefs 里
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    const string _Key_BGM = "BGM音量";
    const string _Key_SFX = "SFX音量";

    private float _mBGM_Volume = 1;
    private float _mSFX_Volume = 1;
    public float _BGM_Volume
    {
        get => _mBGM_Volume;
        set => F_保存音量(ref _mBGM_Volume, _Key_BGM, value);
    }
    public float _SFX_Volume
    {
        get => _mSFX_Volume;
        set => F_保存音量(ref _mSFX_Volume, _Key_SFX, value);
    }

    void F_保存音量(ref float 音量, string key, float value)
    {
        // Clamped before storing, so 1.5 becomes 1 and -0.2 becomes 0, and the result is saved at
        // once.
        音量 = Mathf.Clamp01(value);
        PlayerPrefs.SetFloat(key, 音量);
        PlayerPrefs.Save();
    }

    private void Awake()
    {
        _mBGM_Volume = PlayerPrefs.GetFloat(_Key_BGM, 1);
        _mSFX_Volume = PlayerPrefs.GetFloat(_Key_SFX, 1);
    }
    //每帧都应用，场景加载后才生成的 AudioSource（关卡、铃声、垃圾音效）也用上设置的音量
    private void LateUpdate()
    {
        F_应用音量();
    }

    //规则：物体名含 "BGM" 的 AudioSource 用 BGM 音量，其余 AudioSource 用音效音量
    void F_应用音量()
    {
        foreach (AudioSource source in FindObjectsOfType<AudioSource>())
        {
            source.volume = source.gameObject.name.Contains("BGM") ? _mBGM_Volume : _mSFX_Volume;
        }
    }
}
