/*
 * Before battle start, stores in num the ship's unused load capacity, which is the load limit
 * minus the units' equip limits. At battle start, if that value is positive, each cannon is loaded
 * with a PowerAdded power of that size. For example, a limit of 10 with units using 7 gives each
 * cannon 3. The range effect lists all cannons.
 */
using System;
using MoonFramework;
using Utils;

public class TS_UnloadLimitAdded : TreasureSkill, IBattleStartPreBefore, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        if (num.Value > 0)
        {
            foreach (ShipUnitController shipUnitController in GetShipCannons())
            {
                shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, num.Value), false);

            }

            Blink();
        }
    }

    public void OnBattleStartPreBefore()
    {
        num.Value = shipData.shipLoadLimit - shipData.GetShipUnitsEquiptLimits();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitController in GetShipCannons())
        {
            action(shipUnitController);
        }
    }
}
