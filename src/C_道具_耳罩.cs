/*
 * Implements a prop that adds one to the baby's 不受负面影响 counter while applied and takes one away on
 * removal, so sources stack.
 */
using UnityEngine;

public class C_道具_耳罩 : C_道具
{
    public override void F_应用道具(BabyFSM_Commod baby)
    {
        this.baby = baby;
        baby._BabyBuffData._不受负面影响++;
        Debug.LogError("使用--耳罩");
    }
    public override void F_拿走道具()
    {
        if (baby != null)
        {
            baby._BabyBuffData._不受负面影响--;
            baby.F_清空道具();
            baby = null;
        }
        Debug.LogError("销毁--耳罩");
    }
}
