/*
 * When a same-side cannon is loaded with a power of exactly 9, loads args[0] more into it as added
 * power and flashes. The preview path mirrors this with LoadPowerPreview and BlinkPreview. The
 * range hook covers all cannons.
 */
using Utils;
public class TS_LoadNineAdded : TreasureSkill, IPowerLoaded, IRangeEffectUnit
{

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // The match is exact: a load of 8 or 10 does nothing, and units that are not cannons never
        // qualify.
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon && powerData.power == 9)
        {
            // The bonus goes into the same cannon that received the 9, not into every cannon.
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            Blink();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon && powerData.power == 9)
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
            BlinkPreview();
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
