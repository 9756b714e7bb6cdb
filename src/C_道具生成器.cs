/*
 * Marks the prop cabinet as an interactable of cabinet type that can't be picked up.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class C_道具生成器 : MonoBehaviour,I可交互
{
    public Enum_交互类型 _交互类型 => Enum_交互类型.道具柜;

    public Transform _Tsf => transform;

    public bool _能被拿起 => false;
}
