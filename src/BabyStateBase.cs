/*
 * Base for baby states. It holds the owning FSM and its BabyData, spawns and destroys up to two
 * emote objects, and changes the owner's 困意值 once per accumulated second. It also re-checks the
 * owner's state band every update. Derived states fill in F_进入状态行为 and F_状态中行为. Shared helpers let
 * a state periodically lower the 困意值 of babies in an area around its bed, and throw obstacles
 * along a parabolic DOTween path near the bed.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BabyStateBase : IState
{
    public BabyData _mBabyData;
    public BabyFSMBase _mBaby;

    protected GameObject _表情1Prefab;
    protected GameObject _表情2Prefab;
    protected GameObject _表情1;
    protected GameObject _表情2;

    /// <summary>
    /// Fractional-second accumulator for the per-second 困意值 change.
    /// </summary>
    protected float _自身每秒困意值timer;
    /// <summary>
    /// Accumulator for periodic influence; some derived states reuse it as a countdown.
    /// </summary>
    protected float _状态中行为timer;
    public BabyStateBase(BabyFSMBase mBaby, BabyData babyData)
    {
        this._mBaby = mBaby;
        this._mBabyData = babyData;
    }
    public virtual void OnEnter() 
    {
        Debug.LogWarning(_mBaby.currStateName);
        // Timers restart on each entry, before the derived F_进入状态行为 runs and may set them itself.
        _自身每秒困意值timer = 0;
        _状态中行为timer = 0;
        F_发送表情();
        F_进入状态行为();
    }
    public virtual void F_进入状态行为()
    {
       
    }
    public virtual void F_发送表情()
    {
        if (_表情1Prefab != null)
        {
            // Emotes are parented to the baby's parent transform, not to the baby.
            _表情1 = GameObject.Instantiate(_表情1Prefab, _mBaby.transform.parent);
        }
        if (_表情2Prefab != null)
        {
            _表情2 = GameObject.Instantiate(_表情2Prefab, _mBaby.transform.parent);
        }
    }
    public virtual void OnUpdate() 
    {
        F_状态中行为();
        F_自身每秒困意值下降();
        // Passing true avoids re-entering the current state while the band is unchanged.
        _mBaby.F_根据困意值切换状态(_mBaby._困意值, true);
    }
    public virtual void F_自身每秒困意值下降()
    {
        // Applies one step per full second and keeps the remainder. For example, a decay of 2 and
        // a buff of 0.5 lower 困意值 by 1.5 each second.
        if (_自身每秒困意值timer >= 1)
        {
            _自身每秒困意值timer--;
            _mBaby._困意值 = _mBaby._困意值 - _mBabyData._自身每秒困意值下降 + _mBaby._BabyBuffData._每秒困意值额外上升;
        }
        _自身每秒困意值timer += Time.deltaTime;
    }
    public virtual void F_状态中行为()
    {

    }
    public virtual void OnExit() 
    {
        F_销毁表情();

    }
    public virtual void F_销毁表情()
    {
        if (_表情1 != null)
        {
            GameObject.Destroy(_表情1);
        }
        if (_表情2 != null)
        {
            GameObject.Destroy(_表情2);
        }
    }
    public virtual void F_暂停行为()
    {
        F_销毁表情();

    }
    public virtual void F_继续行为()
    {
        F_发送表情();
    }
    public virtual void F_被拿起()
    {

    }
    public virtual void F_被丢下(Vector2 dir)
    {

    }
    public virtual void F_被使用()
    {

    }
    public virtual void F_每y秒影响其他小孩x困意值()
    {
        // Intervals under 0.03 s switch periodic influence off for this state.
        if(_mBabyData._多少秒影响一次 < 0.03f)
        {
            return;
        }
        if (_mBaby._BabyBuffData._不影响他人 > 0)
        {
            return;
        }
        // Subtracting the interval keeps leftover time. For example, interval 2 and value 5 send 5
        // to each baby in range every 2 s.
        if (_状态中行为timer >= _mBabyData._多少秒影响一次 )
        {
            _状态中行为timer -= _mBabyData._多少秒影响一次;

            var 小孩 = F_得到影响范围内的所有小孩(_mBabyData.enum_影响类型, _mBaby._mBed._ID);
            F_对传入的小孩小孩造困意值影响(小孩, _mBabyData._单次影响的值);
        }
        _状态中行为timer += Time.deltaTime;
    }
    /// <summary>
    /// Maps the influence type to a LevelManager query around the bed ID; any other type yields an
    /// empty list.
    /// </summary>
    public virtual List<BabyFSMBase> F_得到影响范围内的所有小孩(Enum_影响类型 enum_影响类型, Vector2Int 床位ID)
    {
        var 小孩 = new List<BabyFSMBase>();
        if (enum_影响类型 == Enum_影响类型.全场)
        {
            小孩.AddRange(LevelManager.Instance.F_获得普通小孩());
        }
        else if (enum_影响类型 == Enum_影响类型.上中下)
        {
            小孩.AddRange(LevelManager.Instance.F_得到上中下小孩(床位ID));
        }
        else if (enum_影响类型 == Enum_影响类型.左中右)
        {
            小孩.AddRange(LevelManager.Instance.F_得到左中右小孩(床位ID));
        }
        else if (enum_影响类型 == Enum_影响类型.上下左右中)
        {
            小孩.AddRange(LevelManager.Instance.F_得到上下左右中小孩(床位ID));
        }
        else if (enum_影响类型 == Enum_影响类型.九宫格)
        {
            小孩.AddRange(LevelManager.Instance.F_得到四周中小孩(床位ID));
        }
        return 小孩;
    }
    public virtual void F_对传入的小孩小孩造困意值影响(List<BabyFSMBase> babys, float val)
    {
        if (_mBaby._BabyBuffData._不影响他人 > 0)
        {
            return;
        }
        foreach (var baby in babys)
        {
            // Passes itself as the source, so receivers can ignore their own influence.
            baby.F_被其他小孩影响困意值(_mBaby, val);
        }
    }
    public virtual void F_被其他小孩影响困意值(float val)
    {
        // Example: val 5 with multiplier 1.5 lowers 困意值 by 7.5.
        _mBaby._困意值 -= val * _mBabyData._被他人负面影响倍数;
    }
    public virtual void F_被环境影响困意值(float val)
    {
        _mBaby._困意值 -= val * _mBabyData._被环境负面影响倍数;
    }
    protected virtual void F_丢出障碍物(Vector3 抛出点, C_障碍物 障碍物预制体)
    {
        F_丢出障碍物(抛出点, F_随机得到床周围的一个点(), 障碍物预制体);
    }
    protected virtual void F_丢出障碍物(Vector3 抛出点, Vector3 目标点, C_障碍物 障碍物预制体)
    {
        // Read from the prefab because Instantiate gives the copy a (Clone) suffix, which would
        // break the name checks below.
        var 障碍物Name = 障碍物预制体.name;
        C_障碍物 障碍物 = GameObject.Instantiate(障碍物预制体, 抛出点, Quaternion.identity);
        Ease EaseMode;
        var 锚点 = MyTools.F_计算抛物线锚点和曲线Ease(抛出点, 目标点, out EaseMode);
        var path = MyTools.F_抛物线路径(抛出点, 锚点, 目标点);
        // Flight time scales with distance: 4 units take 3 s.
        var duration1 = Vector2.Distance(抛出点, 目标点) * 0.75f;
        Vector2 dir = ((Vector2)(抛出点 - 目标点)).normalized;
        障碍物.transform.DOPath(path, duration1, default, PathMode.Full3D, 10).SetEase(EaseMode)
            .OnComplete(() =>
            {
                // Collision checks start only on landing; a 篮球 is then pointed from the throw
                // point toward the target.
                障碍物.F_开启检测();
                if (障碍物Name == "篮球")
                {
                    (障碍物 as C_篮球).F_设置方向(-dir);
                }
            });
        // 零食 and 乐高 values are set at spawn, while the obstacle is still in flight.
        if (障碍物Name == "零食")
            障碍物._多少每秒.x = GameManager.Instance._其他数据._零食类_销毁时减少周围小孩困意值;
        else if (障碍物Name == "乐高")
            障碍物._多少每秒.y = GameManager.Instance._其他数据._乐高_对玩家控制时间;
        if (障碍物Name == "电动警车")
        {
            (障碍物 as C_电动警车).SetPath(_mBaby._mBed.F_得到四角(), _mBaby._mBed.transform.position, duration1);
        }
    }
    protected virtual Vector3 F_随机得到床周围的一个点()
    {
       return _mBaby._mBed.F_随机得到床周围的一个点();
    }
}
