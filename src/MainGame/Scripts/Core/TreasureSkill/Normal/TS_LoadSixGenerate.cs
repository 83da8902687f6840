/*
 * Whenever a same-side cannon receives a power of at least args[0], calls CreatePower with 1 and
 * that power's color, then flashes. The preview path uses CreatePowerPreview instead. The
 * self-unit range hook highlights all cannons.
 */
using Utils;
public class TS_LoadSixGenerate : TreasureSkill, IPowerLoaded, IRangeEffectSelfUnit
{

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // The threshold is inclusive: with args[0] = 6, loads of 6 or more qualify.
        if (powerData.power >= args[0] && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            CreatePower(1, powerData.powerColor);
            Blink();
        }

    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.power >= args[0] && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            CreatePowerPreview(1, powerData.powerColor);
            BlinkPreview();
        }

    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach(ShipUnitController cannon in GetShipCannons())
        {
            action.Invoke(cannon);
        }
    }

}
