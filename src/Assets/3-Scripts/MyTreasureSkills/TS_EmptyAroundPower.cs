/*
 * Before each player turn, loads an extra power of args[0] into every cannon that has at least one
 * empty neighboring cell. The turn hook reuses OnRangeEffectUnit, which does the filtering.
 */
using System;
using UnityEngine;

public class TS_EmptyAroundPower : TreasureSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        OnRangeEffectUnit((unit =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        }));
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            if (GetAroundEmptyCellsByTarget(item) > 0)
            {
                action.Invoke(item);
            }
        }
    }
}
