/*
 * Turns a trash can into a scene object that can't be picked up and shakes each time it is
 * knocked. The knock counter persists, so only the ninth knock, and only when GameManager's 垃圾桶爆彩蛋
 * flag is on, plays the lid sound and throws a collectible fragment along a parabola toward one of
 * two anchor points. Every knock restores the start position before and after its shake, so knocks
 * in quick succession never make the can drift.
 */
using DG.Tweening;
using UnityEngine;

public class C_垃圾桶 : MonoBehaviour,I可交互
{
    public Enum_交互类型 _交互类型 => Enum_交互类型.场景普通物品;

    public Transform _Tsf => _GO_垃圾桶.transform;

    public bool _能被拿起 => false;

    /// <summary>
    /// Captured once in Start. Each shake starts from this point and returns to it.
    /// </summary>
    Vector3 _StartPos;
    public AudioSource _AudioS;
    public AudioClip _AudioC_开盖;

    public GameObject _GO_垃圾桶;
    public Transform _Tsf_1;
    public Transform _Tsf_2;

    private int _敲的次数;
    // Start is called before the first frame update
    void Start()
    {
        _StartPos = _GO_垃圾桶.transform.position;
    }

    public void F_颤动()
    {
        _敲的次数++;
        // This is an equality test, so only the ninth call spawns a fragment; the counter keeps
        // rising, and later knocks only shake.
        if (_敲的次数 == 9)
        {
            if (GameManager.Instance._垃圾桶爆彩蛋)
            {
                _AudioS.PlayOneShot(_AudioC_开盖);
                GameObject go = Instantiate(GameManager.Instance._彩蛋碎片Prefab, _GO_垃圾桶.transform.position, Quaternion.identity);
                //计算抛物线路径
                Vector3 startPos = transform.position;
                // Random.value is above 0.5 about half the time, so each anchor is picked with
                // roughly equal chance.
                Vector3 targetPos = UnityEngine.Random.value > 0.5f ? _Tsf_1.position : _Tsf_2.position;

                Ease ease;
                Vector3 peakPos = MyTools.F_计算抛物线锚点和曲线Ease(startPos, targetPos, out ease);
                peakPos.z = -1;
                Vector3[] path = MyTools.F_抛物线路径(startPos, peakPos, targetPos, 10);
                // Flight time grows with the 2D distance only; a target 4 units away gives 0.875 ×
                // 4 = 3.5 s.
                float time = 0.875f * Vector2.Distance(startPos, targetPos);
                go.transform.DOPath(path, time, PathType.Linear, PathMode.Full3D, 10)
                       .SetEase(ease).OnComplete(() =>
                       {
                       });
            }
        }

        GameManager.Instance.F_Play摇动家具();

        // This stops a shake still running without completing it. The snap back then makes the new
        // shake start from rest rather than from a displaced point.
        _GO_垃圾桶.transform.DOKill();
        _GO_垃圾桶.transform.position = _StartPos;
        _GO_垃圾桶.transform.DOShakePosition(0.2f, 0.15f, 15).OnComplete(() =>
        {
            _GO_垃圾桶.transform.position = _StartPos;
        });
    }

}
