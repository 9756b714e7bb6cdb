/*
 * Implements the 紫色三角头 states, each driving its owner through _mBaby and switching with
 * _mBaby.ChangeState. 站立 idles 1–3 s before 移动, which walks bed to bed around obstacles and either
 * stands or enters 出拳 on arrival, and 出拳 shakes the target bed and hits its babies. Player hits go
 * through 受击 to 倒地 or back to chasing, and 攻击玩家 lunges at the player. Timed steps run as
 * coroutines on the owner, stored so re-entry and OnExit can stop them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Keeps a typed owner reference and gives states a do-nothing OnUpdate.
/// </summary>
public class BabyState_紫色三角头_Base : BabyStateBase
{
    public BabyFSM_紫色三角头 _mBaby;

    public BabyState_紫色三角头_Base(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
        _mBaby = baby;
    }

    public override void OnUpdate()
    {
    }
}

public class BabyState_紫色三角头_倒地 : BabyState_紫色三角头_Base
{
    /// <summary>
    /// Seconds down before the baby breaks free.
    /// </summary>
    float _多少秒后起身 = 5;
    float _多少秒后起身Timer;
    bool _已经触发挣脱;

    GameObject _眩晕气泡;
    public BabyState_紫色三角头_倒地(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
    }

    /// <summary>
    /// While down it can be picked up but not hit, switches _交互类型 to DDGBaby, and carries a bubble
    /// from _眩晕气泡Prefab parented to its body so it flips with the body.
    /// </summary>
    public override void OnEnter()
    {
        _mBaby._交互类型 = Enum_交互类型.DDGBaby;
        _mBaby._m能被拿起 = true;
        _mBaby._能被攻击 = false;
        _mBaby._Animator.Play("倒地");
        _mBaby._AudioS_紫色三角头音效.PlayOneShot(_mBaby._AudioC_晕倒);

        _多少秒后起身Timer = _多少秒后起身;
        _已经触发挣脱 = false;

        _眩晕气泡 = GameObject.Instantiate(_mBaby._眩晕气泡Prefab, _mBaby._SR_身体.transform);
        _眩晕气泡.transform.localPosition = new Vector2(-0.75f, 0f);
    }
    /// <summary>
    /// A pause request during 倒地 is ignored, so this keeps counting. After 5 s, once only, a player
    /// holding this baby is made to drop it through F_被挣脱, and the baby turns to chase.
    /// </summary>
    public override void OnUpdate()
    {
        _多少秒后起身Timer -= Time.deltaTime;
        if (!_已经触发挣脱 && _多少秒后起身Timer <= 0)
        {
            PlayerFSM _player = PlayerMediator.Instance._Player;

            if (_player != null && _player._当前拿起的对象 == _mBaby)
            {
                _player.F_被挣脱();
            }

            _已经触发挣脱 = true;
            _mBaby.ChangeState(Enum_BabyState.紫角头_追击玩家);
        }
    }

    /// <summary>
    /// Undoes every flag set on entry, whichever state comes next.
    /// </summary>
    public override void OnExit()
    {
        if (_眩晕气泡 != null)
        {
            GameObject.Destroy(_眩晕气泡);
            _眩晕气泡 = null;
        }
        _mBaby._交互类型 = Enum_交互类型.Baby;
        _mBaby._m能被拿起 = false;
        _mBaby._能被攻击 = true;
    }
}
public class BabyState_紫色三角头_出拳 : BabyState_紫色三角头_Base
{
    Coroutine _出拳行为;
    public BabyState_紫色三角头_出拳(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
    }

    /// <summary>
    /// Any earlier run is stopped before starting, so only one punch is pending.
    /// </summary>
    public override void OnEnter()
    {
        _mBaby._rb2D.velocity = Vector2.zero;
        _mBaby._Animator.Play("出拳");
        if (_出拳行为 != null)
        {
            _mBaby.StopCoroutine(_出拳行为);
        }

        _出拳行为 = _mBaby.StartCoroutine(Coroutine_出拳行为());
    }

    public override void OnExit()
    {
        _mBaby._rb2D.bodyType = RigidbodyType2D.Kinematic;
        if (_出拳行为 != null)
        {
            _mBaby.StopCoroutine(_出拳行为);
            _出拳行为 = null;
        }
    }

    /// <summary>
    /// After a 0.35 s wind-up the target bed shakes and each baby on it not in 捣蛋 gets F_被攻击(20,
    /// 5f) and a bubble destroyed after 5 s; 0.45 s later it chases if _开始追击 is still set, else
    /// walks to a new target. _目标床 is the bed 移动 chose.
    /// </summary>
    IEnumerator Coroutine_出拳行为()
    {
        yield return new WaitForSeconds(0.35f);

        _mBaby._目标床.transform.DOShakePosition(0.5f, new Vector2(0.3f, 0.3f), 10, 90, false, true, ShakeRandomnessMode.Full);

        List<BabyFSMBase> _床上的小孩 = _mBaby._目标床.F_返回床上的小孩();
        _mBaby._AudioS.PlayOneShot(_mBaby._AudioC_出拳);
        foreach (BabyFSMBase _baby in _床上的小孩)
        {
            if (_baby.currStateName != Enum_BabyState.捣蛋)
            {
                _mBaby._AudioS_紫色三角头音效.PlayOneShot(_mBaby._AudioC_小孩被打);
                _baby.F_被攻击(20, 5f);
                GameObject.Destroy(GameObject.Instantiate(_mBaby._眩晕气泡Prefab, _baby._SR_身体.transform), 5);
            }
        }

        yield return new WaitForSeconds(0.45f);
        if (_mBaby._开始追击)
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_追击玩家);
        }
        else
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_移动);
        }

        _出拳行为 = null;
    }
}

public class BabyState_紫色三角头_受击 : BabyState_紫色三角头_Base
{
    Coroutine _受击行为;

    public BabyState_紫色三角头_受击(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
    }
    /// <summary>
    /// Faces by the sign of _受击方向.x; dynamic with mass 25 and drag 1 so the knockback slows.
    /// </summary>
    public override void OnEnter()
    {
        _mBaby._SR_身体.transform.localScale = new Vector3(_mBaby._受击方向.x < 0 ? -1 : 1, 1, 1);
        _mBaby._rb2D.bodyType = RigidbodyType2D.Dynamic;
        _mBaby._rb2D.drag = 1f;
        _mBaby._rb2D.mass = 25;
        _mBaby._Animator.Play("受击");
        _mBaby._AudioS_紫色三角头音效.PlayOneShot(_mBaby._AudioC_受击);
        if (_受击行为 != null)
        {
            _mBaby.StopCoroutine(_受击行为);
        }
        _受击行为 = _mBaby.StartCoroutine(Coroutine_受击行为());
    }

    public override void OnExit()
    {
        // Back to kinematic and still, so the next state starts at rest.
        _mBaby._rb2D.bodyType = RigidbodyType2D.Kinematic;
        _mBaby._rb2D.velocity = Vector2.zero;
        if (_受击行为 != null)
        {
            _mBaby.StopCoroutine(_受击行为);
            _受击行为 = null;
        }
    }

    IEnumerator Coroutine_受击行为()
    {
        // _受击方向 is used as the velocity, so its length is the knockback speed.
        _mBaby._rb2D.velocity = _mBaby._受击方向;
        yield return new WaitForSeconds(0.5f);
        // Cleared before ChangeState so OnExit does not stop the coroutine that is still running.
        _受击行为 = null;
        
        // For example, _困意值 100 goes to 倒地 and 60 goes back to chasing the player.
        if (_mBaby._困意值 >= 98)
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_倒地);
        }
        else
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_追击玩家);
        }
    }
}

/// <summary>
/// 紫头追击完玩家后向玩家发起攻击 种下仇恨种子
/// </summary>
public class BabyState_紫色三角头_攻击玩家 : BabyState_紫色三角头_Base
{
    Coroutine _出拳行为;
    Vector2 _攻击方向;


    public BabyState_紫色三角头_攻击玩家(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
    }


    /// <summary>
    /// Aim is fixed on entry from the body to _Player, which must already be set; a player moving
    /// during the wind-up is not tracked. The detector and body face that way.
    /// </summary>
    public override void OnEnter()
    {
        _mBaby._rb2D.bodyType = RigidbodyType2D.Kinematic;
        _mBaby._rb2D.velocity = Vector2.zero;
        _mBaby._Animator.Play("出拳");
        _攻击方向 = (((Vector2)_mBaby._Player.transform.position - _mBaby._rb2D.position)).normalized;
        _mBaby._攻击检测.F_设置方向(_攻击方向);
        _mBaby._SR_身体.transform.localScale = new Vector3(_mBaby._Player.transform.position.x - _mBaby._rb2D.position.x < 0 ? -1 : 1, 1, 1);

        if (_出拳行为 != null)
        {
            _mBaby.StopCoroutine(_出拳行为);
        }
        _出拳行为 = _mBaby.StartCoroutine(Coroutine_出拳行为());
    }

    /// <summary>
    /// Also turns the detector off and resets drag, so an interrupted lunge stops hitting and
    /// leaves no drag of 10 behind.
    /// </summary>
    public override void OnExit()
    {
        _mBaby._rb2D.bodyType = RigidbodyType2D.Kinematic;
        _mBaby._rb2D.velocity = Vector2.zero;
        _mBaby._rb2D.drag = 1f;

        _mBaby._攻击检测.gameObject.SetActive(false);
        if (_出拳行为 != null)
        {
            _mBaby.StopCoroutine(_出拳行为);
            _出拳行为 = null;
        }
    }

    /// <summary>
    /// After 0.35 s the detector switches on and the body lunges dynamically at 15 units/s with
    /// drag 10, e.g. aim (0.6, 0.8) gives velocity (9, 12); 0.45 s later detection ends and it
    /// returns to the chase.
    /// </summary>
    IEnumerator Coroutine_出拳行为()
    {
        yield return new WaitForSeconds(0.35f);

        _mBaby._攻击检测.gameObject.SetActive(true);

        _mBaby._AudioS_紫色三角头音效.PlayOneShot(_mBaby._AudioC_出拳);

        _mBaby._rb2D.bodyType = RigidbodyType2D.Dynamic;
        _mBaby._rb2D.mass = 25;
        _mBaby._rb2D.drag = 10f;
        _mBaby._rb2D.velocity = _攻击方向 * 15;


        yield return new WaitForSeconds(0.45f);


        _mBaby._攻击检测.gameObject.SetActive(false);
        _mBaby.ChangeState(Enum_BabyState.紫角头_追击玩家);
        _出拳行为 = null;
    }
}

public class BabyState_紫色三角头_睡觉 : BabyState_紫色三角头_Base
{
    public BabyState_紫色三角头_睡觉(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/睡得香");
    }


    /// <summary>
    /// Final state: _困意值 pinned to 100, collider off, cannot be hit, and placed 0.9 below its
    /// parent's origin.
    /// </summary>
    public override void F_进入状态行为()
    {
        _mBaby._困意值 = 100;
        _mBaby._rb2D.bodyType = RigidbodyType2D.Kinematic;
        _mBaby._rb2D.velocity = Vector2.zero;
        _mBaby._collider2D.enabled = false;
        _mBaby._能被攻击 = false;
        _mBaby.transform.localPosition = new Vector3(0f, -0.9f, 0f);

        _mBaby._Animator.Play("睡觉");
    }
}
public class BabyState_紫色三角头_移动 : BabyState_紫色三角头_Base
{
    /// <summary>
    /// 最终目标 角
    /// </summary>
    Transform _最终目标;
    /// <summary>
    /// 下一个目标 角
    /// </summary>
    Vector2? _下一个目标位置;
    Vector2 _上一个目标位置 = new Vector2(999, 999);
    /// <summary>
    /// 拐角时 当移动方向为上下时  是否选择有bug一侧
    /// </summary>
    bool _下一个选择同排;
    /// <summary>
    /// Survives between trips: set when an edge is chosen, it makes arrival punch, and on the next
    /// entry it forces a corner target and is cleared.
    /// </summary>
    bool _需要出拳;

    float _距离下一个目标位置距离;
    float _距离下一个目标位置距离Timer;

    /// <summary>
    /// Runs once when the owner registers its states, placing the target marker on a left corner of
    /// a random bed in the grid's first column.
    /// </summary>
    public BabyState_紫色三角头_移动(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
        _下一个目标位置 = null;
        BedBase[,] _bedGrid = LevelManager.Instance._Arr2_床位;
        int row = UnityEngine.Random.Range(0, _bedGrid.GetLength(0));
        BedBase _randomBed = _bedGrid[row, 0];

        if (UnityEngine.Random.value > 0.5f)
        {
            _最终目标 = _randomBed.Pos_左上;
        }
        else
        {
            _最终目标 = _randomBed.Pos_左下;
        }

        _mBaby._目标点提示.position = _最终目标.position + new Vector3(0, 0, -5);
    }

    /// <summary>
    /// Each entry starts from the current position with no targets, so the first update plans a
    /// fresh trip; footsteps play until OnExit.
    /// </summary>
    public override void OnEnter()
    {
        _mBaby._Animator.Play("移动");
        _上一个目标位置 = _mBaby._rb2D.position;
        _下一个目标位置 = null;
        _最终目标 = null;
        _mBaby._AudioS.Play(); 
    }

    public override void OnUpdate()
    {
        if (_mBaby._开始追击)
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_追击玩家);
            return;
        }
        F_检验是否有目标();

        // The lerp fraction is timer over leg length, so the pace is 1.75 units per second: a 3.5
        // unit leg takes 2 s.
        _距离下一个目标位置距离Timer += Time.deltaTime * 1.75f; //速度没有影响
        _mBaby._rb2D.MovePosition(Vector2.Lerp(_上一个目标位置, _下一个目标位置.Value, _距离下一个目标位置距离Timer / _距离下一个目标位置距离));

        if (_距离下一个目标位置距离Timer >= _距离下一个目标位置距离)
        {
            // Snaps onto the waypoint and clears it so the next update plans the following leg.
            _mBaby._rb2D.MovePosition(_下一个目标位置.Value);
            _上一个目标位置 = _下一个目标位置.Value;
            _下一个目标位置 = null;

            //如果上个点位置  代表已到达了终点  
            if (_上一个目标位置 == (Vector2)_最终目标.position)
            {
                _最终目标 = null;
                if (_需要出拳)
                {
                    _mBaby._SR_身体.transform.localScale = new Vector3(_mBaby._目标床.transform.position.x - _mBaby._rb2D.position.x < 0 ? -1 : 1, 1, 1);   
                    _mBaby.ChangeState(Enum_BabyState.紫角头_出拳);
                    return;
                }
                _mBaby.ChangeState(Enum_BabyState.紫角头_站立);
            }
        }
    }

    public override void OnExit()
    {
        _mBaby._AudioS.Stop();
    }

    //一些判断  然后赋值初始化当前新的 下一个目标位置  
    private void F_检验是否有目标()
    {
        if (_最终目标 == null)
        {
            // A pending punch, or a 20% roll, targets a random corner of a random baby's bed.
            if (_需要出拳|| UnityEngine.Random.value > 0.8)
            {
                _需要出拳 = false;
                _mBaby._目标床 = LevelManager.Instance.F_随机得到一个小孩()._mBed;
                _最终目标 = _mBaby._目标床.F_随机得到一个角Transform();
                // If that corner is where the last leg ended, the corner at the negated local
                // offset is taken, so the trip is not zero length.
                if ((Vector2)_最终目标.position == _上一个目标位置)
                {
                    _最终目标 = _mBaby._目标床.F_根据方位得到角Transform(-(Vector2)_最终目标.localPosition);
                }
                _mBaby._目标点提示.position = _最终目标.position + new Vector3(0, 0, -5);
            }
            else
            {
                // Otherwise it targets an edge of a random baby's bed.
                _mBaby._目标床 = LevelManager.Instance.F_随机得到一个小孩()._mBed;
                _最终目标 = _mBaby._目标床.F_随机得到一个边Transform();
                _mBaby._目标点提示.position = _最终目标.position + new Vector3(0, 0, -5); ;
                if (UnityEngine.Random.value > 0.2)  //有80%概率会将 需要出拳置为true 然后移动到小孩后出拳
                {
                    _需要出拳 = true;
                }
            }
            Debug.LogError("更新最终目标" + (Vector2)_最终目标.position);
        }

        // Plans one leg: straight to the target when no Bed-layer collider lies between, otherwise
        // to a corner of the first bed hit.
        if (_下一个目标位置 == null)
        {
            Vector2 _current = _mBaby._rb2D.position;
            Vector2 target = _最终目标.position;

            // 计算 _current 和 target 之间的方向和距离
            Vector2 direction = (target - _current).normalized;
            float distance = Vector2.Distance(_current, target);
            RaycastHit2D hit = Physics2D.Raycast(_current, direction, distance, LayerMask.GetMask("Bed"));

            if (hit)
            {
                BedBase _hitBed = hit.collider.GetComponent<BedBase>();
                _下一个目标位置 = _hitBed.F_根据方位得到角(-direction);

                // Heading back to the waypoint just reached would stall; toggling _下一个选择同排 on each
                // such case alternates which same-side corner is used.
                if (_下一个目标位置.Value == _上一个目标位置)
                {
                    _下一个目标位置 = _hitBed.F_得到该方位同侧的角(-direction, _下一个选择同排 = !_下一个选择同排);
                }
            }
            else
            {
                _下一个目标位置 = target;
            }
            _距离下一个目标位置距离Timer = 0f;
            // Leg length is measured from the current position and paces the interpolation in
            // OnUpdate.
            _距离下一个目标位置距离 = Vector2.Distance(_下一个目标位置.Value, _current);

            _mBaby._SR_身体.transform.localScale = new Vector3(_下一个目标位置.Value.x - _mBaby._rb2D.position.x < 0 ? -1 : 1, 1, 1);
        }
    }
}

public class BabyState_紫色三角头_站立 : BabyState_紫色三角头_Base
{
    Vector2 _随机发呆时间区间 = new Vector2(1f, 3f);
    float _发呆时间;



    public BabyState_紫色三角头_站立(BabyFSM_紫色三角头 baby, BabyData babyData) : base(baby, babyData)
    {
    }
    public override void OnEnter()
    {
        // Idle time is drawn anew from 1–3 s on each entry; zeroing velocity stops motion left by
        // the previous state.
        _发呆时间 = UnityEngine.Random.Range(_随机发呆时间区间.x, _随机发呆时间区间.y);
        _mBaby._rb2D.velocity = Vector2.zero;
        _mBaby._Animator.Play("站立");
    }

    public override void OnUpdate()
    {
        // The chase takes priority; otherwise it walks once idle time runs out.
        if (_mBaby._开始追击)
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_追击玩家);
            return;
        }

        _发呆时间 -= Time.deltaTime;
        if (_发呆时间 <= 0)
        {
            _mBaby.ChangeState(Enum_BabyState.紫角头_移动);
        }
    }
}
