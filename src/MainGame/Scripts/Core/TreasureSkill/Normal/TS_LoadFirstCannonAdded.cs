/*
 * Gives the first qualifying cannon load of a battle an extra args[0] of added power. num is armed
 * to 1 before battle start. The first load into a same-side cannon whose source energy has a power
 * controller clears num to 0 and adds the power, and later loads return early. The preview path
 * uses numPreview in the same way. The range hook covers all cannons.
 */
using Utils;
public class TS_LoadFirstCannonAdded : TreasureSkill, ILoadPower, IBattleStartPreBefore, IRangeEffectUnit
{

    public void OnBattleStartPreBefore()
    {
        // Arms the one-shot for the coming battle.
        num.Value = 1;
    }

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
        // Loads with no source energy, or whose source has no power controller, are skipped and do
        // not use up the one-shot.
        if (powerData.from == null)
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (num.Value == 0)
        {
            return;
        }
        // num is cleared before LoadPower, so a load that reaches this hook again from inside that
        // call already sees 0 and cannot grant a second bonus.
        num.Value = 0;
        //第一次安装加能量
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, this.args[0]), false);
        this.Blink();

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
        if (powerData.from == null)
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (numPreview.Value == 0)
        {
            return;
        }
        // Uses numPreview, so a preview can show the bonus without consuming the real one-shot.
        numPreview.Value = 0;
        //第一次安装加能量
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, this.args[0]));
        this.BlinkPreview();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController cannon in GetShipCannons())
        {
            action.Invoke(cannon);
        }
    }
}
