using DG.Tweening;
using UnityEngine;

public class C_椅子 : MonoBehaviour,I可交互
{
    public Enum_交互类型 _交互类型 => Enum_交互类型.场景普通物品;

    public Transform _Tsf => _GO_椅子.transform;

    public bool _能被拿起 => false;

    public AudioSource _AudioS;
    public AudioClip _AudioC_椅子破碎;

    Vector3 _StartPos;
    public GameObject _GO_椅子;
    private GameObject _GO_彩蛋碎片;
    // Start is called before the first frame update
    void Start()
    {
        _StartPos = _GO_椅子.transform.position;
        if (GameManager.Instance._椅子爆彩蛋)
        {
            // The piece is spawned hidden at start and appears only when the chair breaks. With
            // the flag off, it stays null and the reveal is skipped.
            _GO_彩蛋碎片 = Instantiate(GameManager.Instance._彩蛋碎片Prefab, _GO_椅子.transform.position, Quaternion.identity);
            _GO_彩蛋碎片.gameObject.SetActive(false);
        }
    }

    public void F_颤动()
    {
        // A break under way is completed first, so a knock cannot cancel it.
        _GO_椅子.transform.DOKill(true);
        _GO_椅子.transform.position = _StartPos;

        GameManager.Instance.F_Play摇动家具();
        //0.15f控制抖动强度 15 控制频率
        _GO_椅子.transform.DOShakePosition(0.2f, 0.15f, 15).OnComplete(() =>
        {
            _GO_椅子.transform.position = _StartPos;
        });
    }

    public void F_被击碎()
    {
        _GO_椅子.transform.DOKill();
        _GO_椅子.transform.position = _StartPos;

        // Amplitude 0.35 against 0.15 for a knock, so breaking shakes harder.
        _GO_椅子.transform.DOShakePosition(0.2f, 0.35f, 15).OnComplete(() =>
        {
            // Sound, hiding and reveal run once the 0.2 s shake ends, or at once when a knock
            // cuts it short.
            _AudioS.PlayOneShot(_AudioC_椅子破碎);
            _GO_椅子.transform.position = _StartPos;
            _GO_椅子.SetActive(false);
            if(_GO_彩蛋碎片 != null)
            {
                _GO_彩蛋碎片.gameObject.SetActive(true);
            }
        });
    }
}
