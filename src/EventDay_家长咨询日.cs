/*
 * A phone-call event loop: after a random interval the phone rings, and if it is not answered
 * within _接电话操作时间 the game ends in failure. Clicking while it rings asks PlayerMediator to start
 * the consult for _電話時長. The 接听电话 event then stops all coroutines, plays the in-call loop, and
 * after the given time returns the phone to a dark screen and schedules the next call. Start loads
 * timings from GameManager and subscribes; OnDisable unsubscribes.
 */
using System.Collections;
using UnityEngine;

public class EventDay_家长咨询日 : EventDayBase
{
    bool _是否来电;
    public MyPhone myPhone;
    float _电话时长 = 2f;
    Vector2 _来电时间间隔随机范围 = new Vector2(10, 15);
    float _接电话操作时间 = 10f;
    public AudioClip _AudioC_铃声;
    public AudioClip _AudioC_未接听;
    public AudioClip _AudioC_点击接听;
    public AudioClip _AudioC_接听中;
    public AudioSource _AudioS_SFX;
    void Start()
    {
        _来电时间间隔随机范围 = new Vector2(MonoSingleton_Common<GameManager>.Instance._其他数据._家长咨询日_来电间隔X,
            MonoSingleton_Common<GameManager>.Instance._其他数据._家长咨询日_来电间隔Y);
        _电话时长 = MonoSingleton_Common<GameManager>.Instance._其他数据._家长咨询日_对玩家控制时间;
        _接电话操作时间 = MonoSingleton_Common<GameManager>.Instance._其他数据._家长咨询日_操作时间;


        MonoSingleton<EventCentre>.Instance.Subscribe(EventName.点击电话, F_点击电话);
        MonoSingleton<EventCentre>.Instance.Subscribe<float>(EventName.接听电话, F_接听电话);
        myPhone.F_启动手机_黑屏();
        StartCoroutine(Coroutine_下个电话());

        // Looping makes the ring and in-call clips repeat until Stop is called.
        _AudioS_SFX.loop = true;
        _AudioS_SFX.Stop();
    }

    private void F_点击电话()
    {
        // Clicks while no call is ringing do nothing.
        if (_是否来电)
        {
            MonoSingleton_Common<PlayerMediator>.Instance.F_家长咨询开始(_电话时长);
        }
    }

    void F_接听电话(float time)
    {
        _是否来电 = false;
        _AudioS_SFX.clip = _AudioC_接听中;
        _AudioS_SFX.Play();
        // The click sound plays once over the looping in-call clip.
        _AudioS_SFX.PlayOneShot(_AudioC_点击接听);
        myPhone?.F_接听电话();
        // This is what cancels the missed-call countdown before the call timer starts.
        StopAllCoroutines();
        StartCoroutine(Coroutine_接听电话(time));
    }
    IEnumerator Coroutine_接听电话(float time)
    {
        yield return new WaitForSeconds(time);
        _AudioS_SFX.Stop();
        myPhone.F_启动手机_黑屏();
        StartCoroutine(Coroutine_下个电话());
    }
    IEnumerator Coroutine_下个电话()
    {
        float _下次电话时间 = Random.Range(_来电时间间隔随机范围.x, _来电时间间隔随机范围.y);
        yield return new WaitForSeconds(_下次电话时间);
        myPhone?.F_来电显示();
        _AudioS_SFX.clip = _AudioC_铃声;
        _AudioS_SFX.Play();
        StartCoroutine(Coroutine_未接电话开始计时());
        // Clicks count only from here until the call is answered.
        _是否来电 = true;
    }
    IEnumerator Coroutine_未接电话开始计时()
    {
        yield return new WaitForSeconds(_接电话操作时间);
        _AudioS_SFX.Stop();
        _AudioS_SFX.PlayOneShot(_AudioC_未接听);
        // Reached only if the call was not answered in time, since answering stops this coroutine.
        MonoSingleton_Common<Panel_InGame>.Instance.F_游戏结束(Enum_游戏结束.失败,false);
    }
    private void OnDisable()
    {
        MonoSingleton<EventCentre>.Instance.UnSubscribe(EventName.点击电话, F_点击电话);
        MonoSingleton<EventCentre>.Instance.UnSubscribe<float>(EventName.接听电话, F_接听电话);
    }
}
