/*
 * Open-day event: a parent visits a random baby and samples its _困意值 once a second. A sample at or
 * above _家长满意下限 extends the satisfied run and resets the unsatisfied run; a sample below it does
 * the reverse. When the satisfied run reaches _观察时长, the parent leaves and the next visit waits a
 * random time between the interval values. While the unsatisfied run is at or above _多久开始不满意, the
 * note shows and each second every baby on beds within _影响半径 gets _每秒影响多少.
 */
using System.Collections;
using UnityEngine;

public class EventDay_幼儿园开放日 : EventDayBase
{
    public GameObject _家长;
    public SpriteRenderer _家长帧1;
    public SpriteRenderer _家长帧2;
    public BabyFSM_Commod _当前家长的孩子;
    public float _观察时长 = 3f;
    public float _多久开始不满意 = 1f;
    public float _当前孩子困意值;
    public float _家长间隔区间X = 6;
    public float _家长间隔区间Y = 10;
    public float _家长满意下限 = 50;
    public float _影响半径;
    public float _每秒影响多少;
    public float _下个家长到来timer;
    public Animator _家长出入;
    public GameObject _家长音符;
    void Start()
    {
        _家长.SetActive(false);
        _家长音符.SetActive(false);

        _观察时长 = MonoSingleton_Common<GameManager>.Instance._其他数据._幼儿园开放日_家长观察的时间;
        _多久开始不满意 = MonoSingleton_Common<GameManager>.Instance._其他数据._幼儿园开放日_观察多久没满足下限就不满意;
        _家长间隔区间X = MonoSingleton_Common<GameManager>.Instance._其他数据._幼儿园开放日_两个家长来的间隔时间X;
        _家长间隔区间Y = MonoSingleton_Common<GameManager>.Instance._其他数据._幼儿园开放日_两个家长来的间隔时间Y;
        _家长满意下限 = MonoSingleton_Common<GameManager>.Instance._其他数据._幼儿园开放日_满意的下限;
        // Started after the configured values, because it computes the first arrival delay at once.
        StartCoroutine(Coroutine_家长逻辑());
    }

    IEnumerator Coroutine_家长逻辑()
    {
        // Only the first visit waits one extra second.
        _下个家长到来timer = 1 + Random.Range(_家长间隔区间X, _家长间隔区间Y);
        float time = 1;
        // One WaitForSeconds is reused for every one-second sample.
        WaitForSeconds oneTime = new WaitForSeconds(time);
        while (true)
        {
            yield return new WaitForSeconds(_下个家长到来timer);
            //安排家长
            _当前家长的孩子 = MonoSingleton_Low<LevelManager>.Instance.F_随机得到一个小孩();
            _家长.SetActive(true);
            _家长出入.Play("出现");
            _家长帧1.sprite = _当前家长的孩子._家长图集[0];
            _家长帧2.sprite = _当前家长的孩子._家长图集[1];
            float 满意持续时间 = 0;
            float 不满意持续时间 = 0;
            while (true)
            {
                // Sampled before the wait, so each decision uses the value from one second
                // earlier.
                _当前孩子困意值 = _当前家长的孩子._困意值;
                yield return oneTime;
                if (_当前孩子困意值 >= _家长满意下限)
                {
                    满意持续时间 += time;
                    不满意持续时间 = 0;
                }
                else
                {
                    不满意持续时间 += time;
                    满意持续时间 = 0;
                }

                // Example: with _观察时长 3 and a limit of 50, three samples in a row at or above 50
                // send the parent away.
                if (满意持续时间 >= _观察时长)
                {
                    _家长出入.Play("离开");
                    _下个家长到来timer = Random.Range(_家长间隔区间X, _家长间隔区间Y);
                    break;
                }
                else if (不满意持续时间 >= _多久开始不满意)
                {
                    _家长音符.SetActive(true);
                    //处理影响范围内
                    {
                        var TempBabyFSM = new System.Collections.Generic.List<BabyFSMBase>();
                        Collider2D[] 检测 = Physics2D.OverlapCircleAll(_家长.transform.position, _影响半径, 1 << LayerMask.NameToLayer("Bed"));
                        foreach (Collider2D collider in 检测)
                        {
                            if (collider.TryGetComponent(out BedBase bed))
                            {
                                TempBabyFSM.AddRange(bed.F_返回床上的小孩());
                            }
                        }

                        foreach (BabyFSMBase b in TempBabyFSM)
                        {
                            b.F_被环境影响困意值(_每秒影响多少);
                        }
                    }
                    // Skips hiding the note, so it stays shown while the parent is unhappy.
                    continue;
                }

                // Reached only after a satisfied sample, or during an unsatisfied run still too
                // short to count.
                _家长音符.SetActive(false);
            }
        }
    }
}
