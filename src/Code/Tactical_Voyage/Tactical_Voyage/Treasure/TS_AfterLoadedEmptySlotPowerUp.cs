/*
 * Whenever power is loaded into one of its own side's cannons that still has an empty slot, loads
 * a further args[0] PowerExtra into that cannon and blinks. The preview methods run the same test
 * against preview slot counts and use LoadPowerPreview and BlinkPreview instead.
 */
using UnityEngine;

public class TS_AfterLoadedEmptySlotPowerUp : TreasureSkill, ILoadPower, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        // Both conditions must hold. Support units and cannons with no empty slot get nothing.
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon
            && powerData.shipUnitController.GetEmptySlotNum() > 0)
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra,
                args[0]), false);
            Blink();
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        // Uses the preview empty-slot count rather than the real one, so the preview test matches
        // the previewed loads.
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon
            && powerData.shipUnitController.GetEmptySlotNumPreview() > 0)
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra,
                args[0]));
            BlinkPreview();
        }
    }
}
