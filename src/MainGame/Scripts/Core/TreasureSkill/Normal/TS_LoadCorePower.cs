/*
 * Counts power loads into same-side units. Each time the count reaches args[0], it resets to 0 and
 * loads args[1] extra power into every cannon. The count is reset at each player turn init and at
 * battle end, so loads do not carry across turns. The preview path keeps its own countPreview
 * under the same rule.
 */
using Utils;

public class TS_LoadCorePower : TreasureSkill, IPlayerTurnInit, IBattleEnd, IPowerLoaded, IRangeEffectUnit
{
    public void OnBattleEnd()
    {
        count.Value = 0;
    }

    public void OnPlayerTurnInit()
    {
        count.Value = 0;
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        count.Value++;
        // This is an equality test followed by a reset, so it repeats. With args[0] = 3, the 3rd,
        // 6th and 9th loads fire.
        if (count.Value == this.args[0])
        {
            count.Value = 0;
            foreach (ShipUnitController cannon in GetShipCannons())
            {
                cannon.LoadPower(new PowerData(PowerDataType.PowerExtra, this.args[1]), false);
            }
            this.Blink();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!this.IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // The preview tally goes to countPreview, so previews never advance the real count.
        countPreview.Value++;
        if (countPreview.Value == this.args[0])
        {
            countPreview.Value = 0;
            foreach (ShipUnitController cannon in GetShipCannons())
            {
                cannon.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, this.args[1]));
            }
            this.BlinkPreview();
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
