/*
 * Implements a prop that listens to its baby's state changes while applied. Whenever the baby
 * enters any state other than 捣蛋, it tries to copy that state onto the other babies in the same
 * bed and on the neighbouring beds, skipping any that are already 捣蛋. Removing the prop
 * unsubscribes the handler and clears the baby's prop slot.
 */
using System.Collections.Generic;
using UnityEngine;
public class C_道具_大拇指贴纸 : C_道具
{
    public override void F_应用道具(BabyFSM_Commod baby)
    {
        this.baby = baby;
        baby.OnStateChange += F_状态发生变化;
        Debug.LogError("使用--大拇指贴纸");
    }

    private void F_状态发生变化(Enum_BabyState 切换前 ,Enum_BabyState 切换后)
    {
        if(切换后 == Enum_BabyState.捣蛋)
        {
            Debug.LogError("触发失败--切换成捣蛋鬼");
            return;
        }
        Debug.LogError($"触发--大拇指贴纸");
        Vector2Int 床位ID = baby._mBed._ID;
        //找到同床位小孩和上下左右
        List<BabyFSMBase> 要被影响的小孩 = new List<BabyFSMBase >();
        foreach (var item in baby._mBed.F_返回床上的小孩())
        {
            // The holder itself is left out so the state is not copied onto itself.
            if(item != baby)
            {
                要被影响的小孩.Add (item);
            }
        }
        // LevelManager supplies the babies in the beds above, below, left and right, excluding the
        // centre bed, which was already covered above.
        要被影响的小孩.AddRange(LevelManager.Instance.F_得到上下左右不包括中小孩(床位ID));
        foreach (var item in 要被影响的小孩)
        {
            if (item.currStateName == Enum_BabyState.捣蛋)
            {
                Debug.LogError("触发失败--他是捣蛋鬼");
            }
            else if (item.ChangeState(切换后))
            {
                Debug.LogError(item._Tsf.position);
            }
        }
    }

    public override void F_拿走道具()
    {
        if (baby != null)
        {
            baby.OnStateChange -= F_状态发生变化;
            baby.F_清空道具();
            baby = null;
        }
        Debug.LogError("销毁--大拇指贴纸");
    }
}
