/*
 * Targets the unit whose ID is first in the global list under key 1720 and shows its name. Do
 * removes that unit from the player and updates the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class OC_LoseUnit_1720 : OptionContent
{
    UnitData unitData;
    public override bool Check()
    {
        if(unitData != null)
        {
            return true;
        }
        return false;
    }
    public override void OnOptionInit(ref string des)
    {
        List<int> targetList = GetDicListValueGlobal(1720);
        // An empty or missing list leaves unitData null, so Check fails while the option stays
        // visible.
        if (targetList == null || targetList.Count == 0)
        {
            return;
        }
        int target = targetList[0]; 
        unitData = GetUnit(target);
        if(unitData == null)
        {
            // Here the listed unit isn't found, so the option is hidden instead.
            option.isHide = true;
            return;
        }
        if (ReplayceOrder(ref des, Lean.Localization.LeanLocalization.GetTranslationText(unitData.GetData().Name),RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override void Do()
    {
        UnitData.RemovePlayerUnit(unitData);
        RemoveDicListValueGlobal(1720, 0);
    }
}
