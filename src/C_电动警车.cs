/*
 * An obstacle that, after the delay given to SetPath, loops its sound and circles four corners
 * around a centre with DOTween. Coroutine_SetPath picks a start corner from the car's quadrant,
 * rotates the corners into a closed five-point path, moves to the first one and then loops that
 * path forever. At each corner it swaps the horizontal and vertical sprites. It also passes
 * _多少每秒.x, which Start loads from GameManager, to F_被环境影响困意值 of every baby on beds within _影响半径.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
 
public class C_电动警车 : C_障碍物
{
    UnityEngine.Vector3[] _MyPath;
    protected void Start(){_多少每秒.x = MonoSingleton_Common<GameManager>.Instance._其他数据._电动警车_拐角时减少对位小孩困意值;}
    public GameObject _横着;
    public GameObject _竖着;
    Vector2[] path;
    Vector2 centre;
    public AudioClip _AudioC_电动警车音效;

    public void SetPath(Vector2[] path, Vector2 centre, float time)
    {
        this.path = path;
        this.centre = centre;
        // Invoke runs Coroutine_SetPath by name once, after time seconds.
        this.Invoke("Coroutine_SetPath", time);
    }

    void Coroutine_SetPath()
    {
        _AudioS.clip = _AudioC_电动警车音效;
        _AudioS.loop = true;
        _AudioS.Play();

        _MyPath = new Vector3[5];
        Vector2 currPos = transform.position;
        Vector2 tar0 = path[1] - centre;
        Vector2 tar1 = path[2] - centre;

        Vector2 cur = currPos - centre;
        float a0 = Vector2.Dot(cur, tar0);
        float a1 = Vector2.Dot(cur, tar1);
        // The signs of the dot products with the corner directions path[1] and path[2] select a
        // quadrant. Example: both positive gives 1, then 2 after the +1, so path[2] is the first
        // corner.
        int start_i = a0 > 0 ? (a1 > 0 ? 1 : 0) : (a1 > 0 ? 2 : 3);
        start_i += 1;

        // Five points with wrap-around close the loop back at the first corner, for example
        // 2,3,0,1,2.
        for (int i = 0; i < 5; i++)
            _MyPath[i] = path[(i + start_i) % 4];

        #region 设置图片显示
        // A first corner of path[0] or path[2] shows 竖着; the waypoint rule below makes the same
        // choice for legs ending at those corners.
        bool _draw = ((Vector2)_MyPath[0] == path[0] || (Vector2)_MyPath[0] == path[2]);
        _横着.SetActive(!_draw);
        _竖着.SetActive(_draw);
        #endregion

        // Dividing by 2 gives a speed of 2 units per second to the first corner.
        float dis = Vector2.Distance(transform.position, _MyPath[0]) / 2;
        transform.DOMove(_MyPath[0], dis).SetEase(Ease.Linear).OnComplete(() => {
            transform.position = _MyPath[0];

            F_每次拐角的时候影响周围的Baby();

            // One lap takes 4 seconds and loops forever; OnWaypointChange fires at each corner
            // reached.
            transform.DOPath(_MyPath, 4, PathType.Linear, PathMode.Full3D).SetLoops(-1).SetEase(Ease.Linear).OnWaypointChange(
                (int a) =>
                {
                    bool _draw = ((Vector2)_MyPath[a] == path[1] || (Vector2)_MyPath[a] == path[3]);
                    _横着.SetActive(!_draw);
                    _竖着.SetActive(_draw);
                    // 起点拐角已由 OnComplete 或上一圈的最后一个路点（同一拐角）算过
                    if (a != 0)
                        F_每次拐角的时候影响周围的Baby();
                }
                );
        });

    }

    #region 拐角影响Baby
    /// <summary>
    /// Collects the babies on every bed collider in the radius, then applies the corner value to
    /// each of them.
    /// </summary>
    void F_每次拐角的时候影响周围的Baby()
    {
        List<BabyFSMBase> TempBabyFSM = new();
        Collider2D[] 检测 = Physics2D.OverlapCircleAll(transform.position, _影响半径, 1 << LayerMask.NameToLayer("Bed"));
        foreach (Collider2D collider in 检测)
        {
            if (collider.TryGetComponent(out BedBase bed))
            {
                TempBabyFSM.AddRange(bed.F_返回床上的小孩());
            }
        }

        foreach (BabyFSMBase b in TempBabyFSM)
        {
            b.F_被环境影响困意值(_多少每秒.x);
        }
    }
    #endregion
}
