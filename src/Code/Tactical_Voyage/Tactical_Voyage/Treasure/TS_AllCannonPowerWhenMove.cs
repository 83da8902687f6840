/*
 * Each time its own side's ship moves, loads args[0] PowerExtra into every cannon and blinks once.
 * A matching preview path uses LoadPowerPreview and BlinkPreview, and every cannon is listed as
 * its effect range.
 */
using UnityEngine;

public class TS_AllCannonPowerWhenMove : TreasureSkill, IMove, IRangeEffectUnit
{
    /// <summary>
    /// y is not read, so every move of the same-flag ship is treated alike.
    /// </summary>
    public void OnMove(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            foreach (var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            }

            Blink();
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            foreach (var item in GetShipCannons())
            {
                item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }

            BlinkPreview();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
