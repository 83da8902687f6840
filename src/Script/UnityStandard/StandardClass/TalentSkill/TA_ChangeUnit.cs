/*
 * At the end of each battle, replaces every stored item unit of level 1 or 2 with a random unit
 * one rarity higher and of the same type. The old and new IDs are swapped in and out of the ship
 * unit pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class TA_ChangeUnit : TalentSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        // One list is reused for each item and holds only the current unit's ID, which is excluded
        // from the random pick.
        List<int> ids = new List<int>();
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            UnitData newData = null;
            // Example: a unit of Rare 0 asks for rarity limit 1.
            var rareRequest = item.unitData.GetData().Rare + 1;
            ids.Clear();
            ids.Add(item.unitData.id);
            int shapeRequest = item.unitData.GetData().Type;

            if (item.unitData.lv == 1)
            {
                // Level 1 and level 2 units pass different count arguments (2 and 1), and units of
                // other levels are left as they are. If no candidate is found, both the unit and
                // the pool stay unchanged.
                newData= RandomTypes.RandomByShipUnitByRandomTypeWithOutEventTrigger((RandomRareLimit)rareRequest, (RandomUnitLimit)shapeRequest, 2,ids);
                if (newData != null)
                {
                    // The old unit's ID goes back into the pool and the new unit's level 1 data
                    // leaves it.
                    Singleton<WantedManager>.Instance().wantedProcess.AddShipUnitPool(item.unitData.id);
                    Singleton<WantedManager>.Instance().wantedProcess.RemoveShipUnitPool(newData.GetDataLV1());
                    item.unitData = newData;
                }
            }
            else if (item.unitData.lv == 2)
            {
                newData= RandomTypes.RandomByShipUnitByRandomTypeWithOutEventTrigger((RandomRareLimit)rareRequest, (RandomUnitLimit)shapeRequest,1, ids);
                if (newData != null)
                {
                    Singleton<WantedManager>.Instance().wantedProcess.AddShipUnitPool(item.unitData.id);
                    Singleton<WantedManager>.Instance().wantedProcess.RemoveShipUnitPool(newData.GetDataLV1());
                    item.unitData = newData;
                }
            }
        }
        Blink();
    }
}
