/// <summary>
/// Sleep state for 坤坤: sets the 表情/精力足 emote and otherwise runs only base behavior.
/// </summary>
public class BabyState_坤坤_睡觉 : BabyStateBase
{
    public BabyState_坤坤_睡觉(BabyFSM_坤坤 babyFSM, BabyData babyData) : base(babyFSM, babyData)
    {
        _表情1Prefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("表情/精力足");
    }


}
