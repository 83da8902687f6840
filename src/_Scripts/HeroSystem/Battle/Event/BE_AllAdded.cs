/*
 * At battle start, every cannon on this ship and on the opposite ship is loaded with a PowerAdded
 * power of amount args[0]. The range callback visits the same two cannon sets in the same order.
 */
using System;

public class BE_AllAdded : BattleEventSkill, IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (var shipUnit in GetShipCannons())
        {
            shipUnit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        }

        foreach (var shipUnit in GetOppositeShipCannons())
        {
            shipUnit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        }

        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipCannons())
        {
            action.Invoke(shipUnit);
        }

        foreach (var unit in GetOppositeShipCannons())
        {
            action.Invoke(unit);
        }
    }
}
