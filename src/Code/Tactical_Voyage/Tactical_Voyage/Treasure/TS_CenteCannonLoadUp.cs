/*
 * When power is loaded into one of its own side's cannons in the ship centre, loads a further
 * args[0] PowerExtra into that cannon and blinks. A preview path does the same through the preview
 * calls. For range display, centre cannons are its units, and centre cells that are empty or hold
 * a support unit are error cells.
 */
using UnityEngine;

public class TS_CenteCannonLoadUp : TreasureSkill, IPowerLoaded, IRangeEffectUnit, IRangeEffectErrorCell
{
    public void OnPowerLoaded(PowerData powerData)
    {
        // Three guards run in order: same flag, in the centre, and a cannon. Failing any one of
        // them loads nothing.
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (!IsCenter(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }

        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra,
            args[0]), false);
        Blink();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (!IsCenter(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }

        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra,
            args[0]));
        BlinkPreview();
    }

    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        foreach (var item in GetShipCenterCell())
        {
            // A centre unit that is neither a cannon nor a support appears in neither this list
            // nor the range units.
            if (item.shipUnitController == null || item.shipUnitController.shipUnitTag == ShipUnitTag.Support)
            {
                action.Invoke(item);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCenterUnit())
        {
            if (item.shipUnitTag == ShipUnitTag.Cannon)
            {
                action.Invoke(item);
            }
        }
    }
}
