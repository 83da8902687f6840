/*
 * Lowers by one the rare of the slot that a same-side load enters, on both the real and preview
 * paths, and flashes. The range hook highlights every ship unit that has slots.
 */
using Utils;

//副炮载入降颜色
public class TS_LoadLowerColor : TreasureSkill, ILoadPower, IRangeEffectUnit
{
    public void OnLoadPower(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        int rare = powerData.slot.rare;
        // Rare 1 or below is left alone, so this never takes a slot under 1: rare 3 becomes 2, and
        // rare 1 stays 1.
        if (rare <= 1)
            return;
        powerData.slot.SetRare(rare - 1);
        Blink();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        int rare = powerData.slot.rare;
        if (rare <= 1)
            return;
        powerData.slot.SetRarePreview(rare - 1);
        BlinkPreview();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            if (shipUnitController.unitSlots.Count > 0)
            {
                action.Invoke(shipUnitController);
            }
        }
    }
}
