/*
 * Implements a prop that adds 5 to the baby's extra per-second sleepiness rise while applied and
 * subtracts exactly 5 on removal.
 */
using UnityEngine;

public class C_道具_安抚小熊 : C_道具
{
    public override void F_应用道具(BabyFSM_Commod baby)
    {
        this.baby = baby;
        baby._BabyBuffData._每秒困意值额外上升 += 5;
        Debug.LogError("使用--安抚小熊");
    }
    public override void F_拿走道具()
    {
        if (baby != null)
        {
            baby._BabyBuffData._每秒困意值额外上升 -= 5;
            baby.F_清空道具();
            baby = null;
        }
        Debug.LogError("销毁--安抚小熊");
    }
}
