/*
 * Renovation-day event: starting at 2 seconds and then every second, it passes the configured
 * per-second value to F_被环境影响困意值 of every baby, boss included, and plays _AudioS.
 */
using System.Collections;
using UnityEngine;

public class EventDay_装修日 : EventDayBase
{
    public AudioSource _AudioS;
    float dps;
    void Start()
    {
        dps = MonoSingleton_Common<GameManager>.Instance._其他数据._装修日_减少所有小孩困意值每秒;
        InvokeRepeating(nameof(F_EventDay_装修日), 2, 1);
        StartCoroutine(F_Audio());
    }
    IEnumerator F_Audio()
    {
        _AudioS.Play();
        yield return new WaitForSeconds(Random.Range(25, 35));
    }
    void F_EventDay_装修日()
    {
        Debug.LogWarning("=====装修日====");
        foreach (BabyFSMBase b in MonoSingleton_Low<LevelManager>.Instance.F_获得全部包括Boss小孩())
        {
            b.F_被环境影响困意值(dps);
        }
    }
}
