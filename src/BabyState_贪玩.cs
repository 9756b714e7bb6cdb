/*
 * Playful state. On a random timer it either throws an easter-egg shard along a parabola toward
 * one side of its bed or drops a random litter obstacle. The shard is thrown only while
 * GameManager allows it and a roll passes. Its shared flags and chance link every playful baby.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 贪玩行为，每隔一段随机时间丢一个垃圾出来，并提升丢出彩蛋的概率；可以丢彩蛋时，按概率丢出彩蛋碎片
/// </summary>
public class BabyState_贪玩 : BabyStateBase
{
    private List<C_障碍物> _垃圾Prefabs = null;
    public BabyState_贪玩(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _垃圾Prefabs = GameManager.Instance._MyAssets._贪玩集合;

        if (MySceneManager._是红色表情)
        {
            _表情1Prefab = Resources.Load<GameObject>("表情/贪玩气泡");
        }
        else
        {
            _表情1Prefab = Resources.Load<GameObject>("表情/old/贪玩气泡");
        }
    }

    public override void F_进入状态行为()
    {
        // The integer overload excludes its maximum, so the first drop comes after 3 or 4 s.
        _状态中行为timer = Random.Range(3, 5);
    }

    public override void F_状态中行为()
    {
        _状态中行为timer -= Time.deltaTime;
        if (_状态中行为timer <= 0)
        {
            // BabyData's _单次影响的值 and _多少秒影响一次 serve here as the minimum and maximum seconds to the
            // next drop.
            _状态中行为timer = Random.Range(_mBabyData._单次影响的值, _mBabyData._多少秒影响一次);
            if (GameManager.Instance._贪玩有概率丢出彩蛋 && Random.value <= GameManager.Instance._贪玩丢彩蛋概率)
            {
                GameObject sds = GameObject.Instantiate(GameManager.Instance._彩蛋碎片Prefab, _mBaby.transform.position, Quaternion.identity);

                Vector3 insertPoint = _mBaby.transform.position;
                // The shard lands on either the left or right anchor of the baby's bed, picked
                // with equal odds.
                Vector3 endPoint = Random.value > 0.5f ? _mBaby._mBed.Pos_左.position : _mBaby._mBed.Pos_右.position;
                Ease curveEase;
                Vector3 c = MyTools.F_计算抛物线锚点和曲线Ease(insertPoint, endPoint, out curveEase);
                c.z = -3;
                var pathPoints = MyTools.F_抛物线路径(insertPoint, c, endPoint, 10);
                // Flight time is 1.25 s per unit, e.g. 2 units takes 2.5 s.
                float dur = 1.25f * Vector2.Distance(insertPoint, endPoint);
                sds.transform.DOPath(pathPoints, dur, PathType.Linear).SetEase(curveEase).OnComplete(() =>
                {
                });
                // Only a shard actually thrown ends the rolls.
                GameManager.Instance._贪玩已丢出彩蛋 = true;
            }
            else
            {
                // Each litter drop raises the chance of a shard on a later drop.
                GameManager.Instance.F_添加贪玩丢彩蛋概率();
                F_丢出障碍物(_mBaby.transform.position, _垃圾Prefabs[Random.Range(0, _垃圾Prefabs.Count)]);
            }
        }
    }
}
