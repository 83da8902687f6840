/*
 * Offered only when key 1720 has a first entry and GetUnit finds no such unit, which is the case
 * OC_LoseUnit_1720 hides.
 */
using System.Collections.Generic;
using UnityEngine;

public class OC_MissUnit_1720 : OptionContent
{
    public override bool Check()
    {
        List<int> targetList = GetDicListValueGlobal(1720);
        if (targetList == null || targetList.Count == 0)
        {
            return false;
        }
        int target = targetList[0];
        if (GetUnit(target) != null)
        {

            return false;
        }
        return true;
    }
}
