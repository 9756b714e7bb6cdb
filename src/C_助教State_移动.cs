/*
 * Walks the body toward a corner or side Transform of a random baby's bed, one straight leg at a
 * time. F_检验是否有目标 chooses the final target. When a Bed-layer raycast is blocked, it picks a detour
 * corner of the blocking bed as the next waypoint. OnUpdate moves from the last waypoint to that
 * point at _移动速度 units per second. On reaching the final target it switches to 站立, or, when _需要安抚
 * is set, faces the bed and hands the baby at that spot to 哄睡.
 */
using UnityEngine;

public class C_助教State_移动 : C_助教State_Base
{
    BedBase _目标床 = null;
    Transform _最终目标 = null;
    Vector2? _下一个目标位置 = null;
    /// <summary>
    /// Only a start value; OnEnter replaces it with the current position.
    /// </summary>
    Vector2 _上一个目标位置 = new Vector2(999, 999);
    /// <summary>
    /// Flipped on each use, so repeated detours at the same spot alternate between the two
    /// same-side corners.
    /// </summary>
    bool _下一个选择同排 = false;
    float _距离下一个目标位置距离;
    float _距离下一个目标位置距离Timer = 0;
    /// <summary>
    /// Kept across entries: after a soothing trip it is still true, which forces the next trip to a
    /// corner and resets it.
    /// </summary>
    bool _需要安抚 = false;

    public C_助教State_移动(C_助教FSM m助教) : base(m助教)
    {
    }

    public override void OnEnter()
    {
        _m助教._Animator.Play("移动");
        _上一个目标位置 = _m助教._rb2D.position;
        _下一个目标位置 = null;
        _最终目标 = null;
    }

    public override void OnUpdate()
    {
        #region 是否有目标_没有就得到目标
        F_检验是否有目标();
        #endregion
        // The timer accumulates distance covered, so timer/distance is leg progress; for example,
        // 3 units at speed 1.5 takes 2 seconds.
        _距离下一个目标位置距离Timer += Time.deltaTime * _m助教._m助教Data._移动速度;
        _m助教._rb2D.MovePosition(Vector2.Lerp(_上一个目标位置, _下一个目标位置.Value, _距离下一个目标位置距离Timer / _距离下一个目标位置距离));

        if (_距离下一个目标位置距离Timer >= _距离下一个目标位置距离)
        {
            // Snaps to the exact waypoint so the comparison with the final target below can match.
            _m助教._rb2D.MovePosition(_下一个目标位置.Value);
            _上一个目标位置 = _下一个目标位置.Value;
            _下一个目标位置 = null;

            #region 是否到达
            if (_上一个目标位置 == (Vector2)_最终目标.position)
            {
                _最终目标 = null;
                if (_需要安抚)
                {
                    // Flips the sprite on x so the body faces the bed's centre.
                    _m助教._SR_身体.transform.localScale = new Vector3((_目标床.transform.position.x - _m助教._rb2D.position.x) < 0 ? -1 : 1, 1, 1);

                    // The signed x offset from the bed's centre selects which baby on the bed is
                    // soothed.
                    BabyFSMBase 安抚的 = _目标床.F_得到该位置的小孩(_m助教._rb2D.position.x - _目标床.transform.position.x);
                    // A baby in 捣蛋 cannot be soothed, so the trip ends standing.
                    if (安抚的.currStateName == Enum_BabyState.捣蛋)
                    {
                        _m助教.ChangeState(Enum_助教State.站立);
                        return;
                    }
                    _m助教._当前安抚的小孩 = 安抚的;
                    _m助教.ChangeState(Enum_助教State.哄睡);
                }
                else { _m助教.ChangeState(Enum_助教State.站立); }
            }
            #endregion
        }

    }

    #region 获取目标
    /// <summary>
    /// Picks a new final target only when none is set, and a new waypoint only when the last one
    /// was reached, resetting leg progress each time.
    /// </summary>
    void F_检验是否有目标()
    {
        if (_最终目标 == null)
        {
            // A corner trip happens after a soothing trip or on about 20% of random draws, and
            // never leads to soothing.
            if (_需要安抚 || Random.value > 0.8)
            {
                _需要安抚 = false;
                _目标床 = MonoSingleton_Low<LevelManager>.Instance.F_随机得到一个小孩()._mBed;
                _最终目标 = _目标床.F_随机得到一个角Transform();
                // If the random corner is where the body already stands, the opposite corner is
                // taken by negating its local position.
                if ((Vector2)_最终目标.position == _上一个目标位置)
                {
                    _最终目标 = _目标床.F_根据方位得到角Transform(-(Vector2)_最终目标.localPosition);
                }
            }
            else
            {
                _目标床 = MonoSingleton_Low<LevelManager>.Instance.F_随机得到一个小孩()._mBed;
                _最终目标 = _目标床.F_随机得到一个边Transform();
                // About 80% of side trips end in soothing the baby there.
                if (Random.value > 0.2) _需要安抚 = true;
            }
            Debug.LogError($"更新最终目标{(Vector2)_最终目标.position}");
        }
        if (_下一个目标位置 == null)
        {
            Vector2 rayOrigin = _m助教._rb2D.position;
            Vector2 target = _最终目标.position;
            Vector2 rayDirection = (target - rayOrigin).normalized;
            float tempDis = Vector2.Distance(rayOrigin, target);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, rayDirection, tempDis, LayerMask.GetMask("Bed"));//不用考虑终点挡住，挡住的情况已经被BedBase处理了
            if (hit)
            {
                var _bedBase = hit.collider.GetComponent<BedBase>();
                // Detours via the blocking bed's corner that faces back toward the body.
                _下一个目标位置 = _bedBase.F_根据方位得到角(-rayDirection);
                if (_下一个目标位置.Value == _上一个目标位置)
                {
                    // The assignment inside the argument toggles the flag first and then passes
                    // the new value.
                    _下一个目标位置 = _bedBase.F_得到该方位同侧的角(-rayDirection, _下一个选择同排 = !_下一个选择同排);
                }
            }
            else { _下一个目标位置 = target; }
            _距离下一个目标位置距离Timer = 0;
            _距离下一个目标位置距离 = Vector2.Distance(_下一个目标位置.Value, rayOrigin);

            // Faces the sprite along the new leg, −1 for leftward.
            _m助教._SR_身体.transform.localScale = new Vector3((_下一个目标位置.Value.x - _m助教._rb2D.position.x)<0?-1:1, 1, 1);
        }
    }
    #endregion

}
