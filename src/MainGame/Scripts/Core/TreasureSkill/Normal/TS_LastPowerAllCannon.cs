/*
 * Gives a same-side cannon args[0] extra power when it is charged with the last power left in
 * hand. A load counts only if the hand holds exactly one power and that power is the load's
 * source. The preview path matches the hand preview entry against the preview mapped from the
 * source. The range hook covers all of the ship's cannons.
 */
using UnityEngine.Events;
using UnityEngine;
using Utils;

//只有最后一个基础能量作为充能时激活
public class TS_LastPowerAllCannon : TreasureSkill, ILoadPower, IRangeEffectUnit
{
    public void OnLoadPower(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        // The count is checked before element 0 is read, so the index exists. With two powers
        // still in hand, nothing fires.
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 1 && Singleton<PowerManager>.Instance().GetHandPowers()[0] == powerData.from)
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, this.args[0]), false);
            this.Blink();
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        // The preview hand holds preview entries, so GetPreviewByEnergyData maps the source energy
        // to its preview counterpart before the two are compared.
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 1 && Singleton<PowerManager>.Instance().GetHandPowersPreview()[0] == Singleton<PowerManager>.Instance().GetPreviewByEnergyData(powerData.from))
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, this.args[0]));
            this.Blink();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController cannon in GetShipCannons())
        {
            action.Invoke(cannon);
        }
    }

}
