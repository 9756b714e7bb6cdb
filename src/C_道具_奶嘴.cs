/*
 * Implements a prop that adds one to the baby's 不影响他人 counter while applied and takes one away on
 * removal, so stacked sources count up.
 */
using UnityEngine;

public class C_道具_奶嘴 : C_道具
{
    public override void F_应用道具(BabyFSM_Commod baby)
    {
        this.baby = baby;
        baby._BabyBuffData._不影响他人++;
        Debug.LogError("使用--奶嘴");
    }
    public override void F_拿走道具()
    {
        if (baby != null)
        {
            baby._BabyBuffData._不影响他人--;
            baby.F_清空道具();
            baby = null;
        }
        Debug.LogError("销毁--奶嘴");
    }
}
