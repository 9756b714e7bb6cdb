/*
 * Serves as the base for props the player can carry and give to a baby. Start caches the
 * components, treats the initial parent as the prop cabinet, and saves both local positions before
 * zeroing the model child's offset. F_被拿起 cancels any pending drop coroutine, lets the subclass
 * undo its effect through F_拿走道具, and then attaches the prop kinematically to the holder. F_被丢下
 * detaches the prop and throws it under gravity for 0.2 s before freezing it. F_被使用 places the
 * prop on a baby and restores the model offset. F_放回道具柜 reuses the pick-up path with the cabinet.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public abstract class C_道具 : MonoBehaviour,I可交互
{
    //自身
    private bool _m能被拿起 = true;
    protected Collider2D _collider2D;
    protected Rigidbody2D _rb2D;
    //道具柜位置
    protected Transform _Tsf_道具柜;
    protected Vector3 _localPos_初始位置;

    protected BabyFSM_Commod baby;

    protected Transform _模型位置;
    protected Vector2 _模型初始位置;
    public SpriteRenderer _SR_图片;

    #region 接口实现
    //默认为可交互
    public virtual bool _能被拿起 => _m能被拿起;

    public Enum_交互类型 _交互类型 => Enum_交互类型.Prop;

    public Transform _Transform => transform;

    public Transform _Tsf => transform;

    #endregion

    private Coroutine _重力控制;


    #region Init&Destroy
    protected virtual void Start()
    {
        _collider2D = GetComponent<Collider2D>();
        _rb2D = GetComponent<Rigidbody2D>();
        // Whatever parent the prop has at Start is the cabinet that F_放回道具柜 later returns it to.
        _Tsf_道具柜 = transform.parent;
        _模型位置 = transform.GetChild(0);
        _localPos_初始位置 = transform.localPosition;
        _模型初始位置 = _模型位置.localPosition;

        // The model stays centred from here on, and only F_被使用 restores its saved offset.
        _模型位置.localPosition = Vector3.zero;
    }
    #endregion

    #region 道具状态
    public void F_被拿起(Transform 被拿起到Tsf)
    {
        // Without this, a drop still in its 0.2 s wait would later zero the gravity and velocity
        // of a prop that is already being held.
        if(_重力控制 != null)
        {
            StopCoroutine(_重力控制);
            _重力控制 = null;
        }

        // Runs on every pick-up, including from the cabinet when no baby is set; each subclass
        // checks its baby for null first.
        F_拿走道具();
        _rb2D.bodyType = RigidbodyType2D.Kinematic;
        _rb2D.velocity = Vector2.zero;
        transform.parent = 被拿起到Tsf;
        transform.localEulerAngles = Vector3.zero;
        transform.localPosition = Vector2.zero;
        transform.localScale = Vector3.one;
        _SR_图片.sortingOrder = 11;
    }

    public void F_被丢下(Vector2 dir)
    {
        _重力控制 = StartCoroutine(重力控制());
        IEnumerator 重力控制()
        {
            _rb2D.bodyType = RigidbodyType2D.Dynamic;
            transform.parent = null;
            _rb2D.gravityScale = 5f;
            // The impulse is 33 times dir, so a unit direction gives the same push every throw.
            _rb2D.AddForce(dir * 33, ForceMode2D.Impulse);
            transform.position += new Vector3(0, 0, 0.3f);
            //道具会有层次，避免进入床内，需要等待一会儿再回弹
            yield return new WaitForSeconds(0.2f);
            _SR_图片.sortingOrder = 10;
            // After the wait, gravity and velocity are both cleared so the prop stays where its
            // brief fall left it.
            _rb2D.gravityScale = 0;
            _rb2D.velocity = Vector2.zero;
        }
    }

    public void F_被使用(BabyFSM_Commod toWho)
    {
        _SR_图片.sortingOrder = 10;
        _rb2D.bodyType = RigidbodyType2D.Kinematic;
        transform.SetParent(toWho.transform.parent,false);
        transform.localPosition =new Vector3(0,0,-0.55f);
        _模型位置.localPosition = _模型初始位置;
        toWho.F_获得道具(this);
    }
    public void F_放回道具柜()
    {
        // F_被拿起 sets the local position to zero, so the saved cabinet slot must be applied
        // afterwards.
        F_被拿起(_Tsf_道具柜);
        transform.localPosition = _localPos_初始位置;
    }
    #endregion

    #region 应用效果
    public abstract void F_应用道具(BabyFSM_Commod baby);
    public abstract void F_拿走道具();
    #endregion
}
