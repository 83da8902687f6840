/*
 * Counts duplicate unit ids on the ship before battle starts and, after start, gives every cannon
 * PowerAdded equal to that count. pair counts each unit whose id was already seen, so ids
 * [7,7,7,3] give 2. The range effect reports every unit that shares its id with another unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TA_SameUnitPowerAdded : TalentSkill, IBattleStartPreBefore, IBattleStartEndAfter, IRangeEffectSelfUnit
{
    List<int> units = new();
    List<ShipUnitController> targets = new();

    int pair;

    public void OnBattleStartPreBefore()
    {
        units.Clear();
        pair = 0;
        foreach (var item in GetShipUnits())
        {
            // Both branches add ids not yet seen; an empty list just cannot contain the id.
            if (units.Count == 0)
            {
                units.Add(item.unitData.id);
            }
            else
            {
                if (units.Contains(item.unitData.id))
                {
                    pair++;
                }
                else
                {
                    units.Add(item.unitData.id);
                }
            }
        }
    }

    public void OnBattleStartEndAfter()
    {
        // With no duplicates, nothing loads and the talent does not blink.
        if (pair > 0)
        {
            foreach (var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, pair), false);
            }
            Blink();
        }
    }

    /// <summary>
    /// Compares every pair of ship units and collects both members of each pair with the same id,
    /// once each.
    /// </summary>
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        targets.Clear();
        foreach (var item in GetShipUnits())
        {
            foreach (var _item in GetShipUnits())
            {
                if (item != _item)
                {
                    if (item.unitData.id == _item.unitData.id)
                    {
                        if (!targets.Contains(item))
                        {
                            targets.Add(item);
                        }
                        if (!targets.Contains(_item))
                        {
                            targets.Add(_item);
                        }
                    }
                }
            }
        }
        foreach (var item in targets)
        {
            action(item);
        }
    }
}
