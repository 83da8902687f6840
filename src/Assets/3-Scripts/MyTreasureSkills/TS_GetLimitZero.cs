/*
 * On receiving its own treasure, adds args[0] units with an equip limit of 0 to the inventory. It
 * first asks the random picker args[0] times, then makes up any shortfall by sampling straight
 * from the unit database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Tool.Database;

/// <summary>
/// 获得宝物时，获得#个装配上限为0的火控仓
/// </summary>
public class TS_GetLimitZero : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            List<UnitData> units = new List<UnitData>();
            for (int i = 0; i < args[0]; i++)
            {
                UnitData unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(0, CompareTag.Equal, RandomRareLimit.Null, RandomUnitLimit.Null, 0, null);
                if (unitData != null)
                    units.Add(unitData);
            }
            if (units.Count < args[0])
            {
                int shipID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID;
                List<DataShipUnit> candidates = new List<DataShipUnit>();
                foreach (var data in DataShipUnitManager.Instance().GetDataListByEquiptLimit(0))
                {
                    // Fallback candidates must be in game, list the current player ship's save ID
                    // in Pros, and have gain type 0 or 4. For example, args[0]=3 with 1 successful
                    // roll samples 2 from them.
                    if (data.InGame && data.Pros.Contains(shipID) && (data.GainType == 0 || data.GainType == 4))
                        candidates.Add(data);
                }
                List<DataShipUnit> picked = Utils.UtilsClass.RandomValues(candidates, args[0] - units.Count);
                foreach (var data in picked)
                {
                    units.Add(new UnitData(data));
                }
            }
            foreach (var unit in units)
            {
                Singleton<ItemManager>.Instance().AddItem(unit);
            }
        }
    }
}
