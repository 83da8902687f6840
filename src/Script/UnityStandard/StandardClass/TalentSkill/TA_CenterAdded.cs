/*
 * Targets the ship's center. On process init it moves the unit at grid cell (2,1) into the center,
 * and at battle start it gives each center cannon args[0] added power. It also reports center
 * units and non-cannon center cells to range-effect callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TA_CenterAdded : TalentSkill, IBattleStart,IRangeEffectUnit, IRangeEffectErrorCell,IProcessInited
{
    public void OnBattleStart()
    {
        List<ShipUnitController> cannons = GetShipCenterUnit();
        foreach (var item in cannons)
        {
            if (item.shipUnitTag == ShipUnitTag.Cannon)
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
                // Blinks once for each cannon that is boosted.
                Blink();
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        List<ShipUnitController> cannons = GetShipCenterUnit();
        foreach (var item in cannons)
        {
            action(item);
        }
    }

    /// <summary>
    /// A center cell counts as an error cell when it holds no unit or holds a unit that is not a
    /// cannon.
    /// </summary>
    public void OnRangeEffectErrorCell(Action<ShipCell> action)
    {
        List<ShipCell> cells = GetShipCenterCell();
        foreach (var item in cells)
        {
            if (item.shipUnitController == null || item.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            {
                action(item);
            }
        }
    }

    public void OnProcessInited()
    {
        InitToCenter();
    }
}
