/*
 * When power loads into one of this side's cannons and another cannon has the same unit id, loads
 * args[0] extra power into the cannon that was loaded. The preview path mirrors this with
 * LoadPowerPreview. The check field is reset on every call, so no result carries over between
 * loads.
 */
using UnityEngine;

public class TA_SameLoadOtherPower : TalentSkill, IPowerLoaded
{
    /// <summary>
    /// 是否检测到
    /// </summary>
    private bool check;

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        check = false;
        foreach (var item in GetShipCannons())
        {
            // Excluding the loading cannon itself means a cannon with no other copy never
            // qualifies; with two copies, each gets the bonus whenever it loads.
            if (item.unitData.id == powerData.shipUnitController.unitData.id
                && item != powerData.shipUnitController)
            {
                check = true;
                break;
            }
        }
        if (check)
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        check = false;
        foreach (var item in GetShipCannons())
        {
            if (item.unitData.id == powerData.shipUnitController.unitData.id
                && item != powerData.shipUnitController)
            {
                check = true;
                break;
            }
        }
        if (check)
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
}
