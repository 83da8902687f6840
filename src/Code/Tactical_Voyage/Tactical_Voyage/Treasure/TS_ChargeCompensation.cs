/*
 * Whenever a charge trigger fires for one of its own side's units, creates args[0] blue power and
 * blinks, with a preview path doing the same through the preview calls. Range display lists only
 * own units whose skill implements ICharge.
 */
using UnityEngine;

public class TS_ChargeCompensation : TreasureSkill, IChargeTriggerListener, IRangeEffectUnit
{
    public void OnChargeTriggerListener(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            CreatePower(args[0], PowerColor.Blue, true, false);
            Blink();
        }
    }

    public void OnChargeTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            CreatePowerPreview(args[0], PowerColor.Blue);
            BlinkPreview();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            // Units whose skill is not ICharge are left out of the range.
            if (item.skill is ICharge)
            {
                action.Invoke(item);
            }
        }
    }
}
