/*
 * Energetic state that only sets its bubble prefab, with everything else inherited.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 精力足
/// </summary>
public class BabyState_精力足 : BabyStateBase
{
    public BabyState_精力足(BabyFSM_Commod mBaby, BabyData babyData) : base(mBaby, babyData)
    {
        _表情1Prefab = Resources.Load<GameObject>("表情/精力足");
    }

}
