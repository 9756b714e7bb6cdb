using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A bed in the level grid. Its children are listed once at Awake and keep belonging to it while
/// they roam. The corner and edge points lie just outside its collider.
/// </summary>
public class BedBase : MonoBehaviour, I可交互
{
    public Vector2Int _ID;
    [Header("角和边")]
    public Transform Pos_左上;
    public Transform Pos_右上;
    public Transform Pos_右下;
    public Transform Pos_左下;
    public Transform Pos_左;
    public Transform Pos_右;
    [Header("捣蛋鬼躲藏提示")]
    public GameObject _GO_捣蛋鬼躲藏;

    List<BabyFSMBase> _List_小孩 = new List<BabyFSMBase>();
    // Each child's x offset from the bed centre at Awake, telling left from right.
    List<float> _List_小孩x = new List<float>();
    Vector3 _StartPos;

    public Enum_交互类型 _交互类型 => Enum_交互类型.Bed;
    public Transform _Tsf => transform;
    public bool _能被拿起 => false;

    private void Awake()
    {
        _StartPos = transform.position;
        foreach (var baby in GetComponentsInChildren<BabyFSMBase>(true))
        {
            _List_小孩.Add(baby);
            _List_小孩x.Add(baby.transform.position.x - transform.position.x);
        }
        if (_GO_捣蛋鬼躲藏 != null)
            _GO_捣蛋鬼躲藏.SetActive(false);
    }

    #region 小孩
    public List<BabyFSMBase> F_返回床上的小孩()
    {
        return new List<BabyFSMBase>(_List_小孩);
    }

    /// <summary>
    /// x < 0 gives the leftmost child, otherwise the rightmost; a bed with one child returns it.
    /// </summary>
    public BabyFSMBase F_得到该位置的小孩(float x = 0)
    {
        if (_List_小孩.Count == 0)
            return null;
        int index = 0;
        for (int i = 1; i < _List_小孩.Count; i++)
        {
            if (x < 0 ? _List_小孩x[i] < _List_小孩x[index] : _List_小孩x[i] > _List_小孩x[index])
                index = i;
        }
        return _List_小孩[index];
    }
    #endregion

    #region 角和边
    public Vector3 F_得到左上角()
    {
        return Pos_左上.position;
    }

    public Vector3 F_得到右上角()
    {
        return Pos_右上.position;
    }

    /// <summary>
    /// Loop order: 左上, 右上, 右下, 左下.
    /// </summary>
    public Vector2[] F_得到四角()
    {
        return new Vector2[] { Pos_左上.position, Pos_右上.position, Pos_右下.position, Pos_左下.position };
    }

    public Transform F_随机得到一个角Transform()
    {
        var corners = new Transform[] { Pos_左上, Pos_右上, Pos_右下, Pos_左下 };
        return corners[Random.Range(0, corners.Length)];
    }

    /// <summary>
    /// The corner on the side of dir's signs: x < 0 is left, y >= 0 is up (zero counts as positive).
    /// </summary>
    public Transform F_根据方位得到角Transform(Vector2 dir)
    {
        if (dir.x < 0)
            return dir.y >= 0 ? Pos_左上 : Pos_左下;
        return dir.y >= 0 ? Pos_右上 : Pos_右下;
    }

    public Vector2 F_根据方位得到角(Vector2 dir)
    {
        return F_根据方位得到角Transform(dir).position;
    }

    /// <summary>
    /// The corner next to F_根据方位得到角(dir): along the same row when 同排, else along the same
    /// column.
    /// </summary>
    public Vector2 F_得到该方位同侧的角(Vector2 dir, bool 同排)
    {
        Vector2 side = new Vector2(dir.x < 0 ? -1 : 1, dir.y >= 0 ? 1 : -1);
        if (同排)
            side.x = -side.x;
        else
            side.y = -side.y;
        return F_根据方位得到角(side);
    }

    public Transform F_随机得到一个边Transform()
    {
        return Random.value > 0.5f ? Pos_左 : Pos_右;
    }

    /// <summary>
    /// A random point on the rectangle through the four corners, each edge weighted by its length.
    /// </summary>
    public Vector3 F_随机得到床周围的一个点()
    {
        Vector3[] corners = { Pos_左上.position, Pos_右上.position, Pos_右下.position, Pos_左下.position };
        float 周长 = 0;
        for (int i = 0; i < 4; i++)
            周长 += Vector3.Distance(corners[i], corners[(i + 1) % 4]);
        float t = Random.Range(0, 周长);
        for (int i = 0; i < 4; i++)
        {
            float len = Vector3.Distance(corners[i], corners[(i + 1) % 4]);
            if (t <= len && len > 0)
                return Vector3.Lerp(corners[i], corners[(i + 1) % 4], t / len);
            t -= len;
        }
        return corners[0];
    }
    #endregion

    #region 捣蛋鬼躲藏
    public void F_捣蛋鬼在下面躲藏()
    {
        if (_GO_捣蛋鬼躲藏 != null)
            _GO_捣蛋鬼躲藏.SetActive(true);
    }

    public void F_捣蛋鬼离开躲藏()
    {
        if (_GO_捣蛋鬼躲藏 != null)
            _GO_捣蛋鬼躲藏.SetActive(false);
    }
    #endregion

    public void F_颤动()
    {
        if (!MySceneManager._开启颤动)
            return;
        GameManager.Instance.F_Play摇动家具();
        transform.DOKill();
        transform.position = _StartPos;
        transform.DOShakePosition(0.2f, 0.075f, 15, 90, false, true).OnComplete(() =>
        {
            transform.position = _StartPos;
        });
    }
}
