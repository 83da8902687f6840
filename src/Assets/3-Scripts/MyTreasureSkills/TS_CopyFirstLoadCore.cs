/*
 * Copies the first core that a same-side unit loads from a power controller by creating another
 * core with the same power and color. num and numPreview are one-shot flags zeroed at battle init,
 * one for real play and one for preview.
 */
using UnityEngine;
public class TS_CopyFirstLoadCore : TreasureSkill, IPowerLoaded
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        num.Value = 0;
        numPreview.Value = 0;
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        // Loads whose source has no power controller are skipped and do not use up the one copy.
        if (powerData.from.powerController == null)
            return;
        if (num.Value == 0)
        {
            num.Value = 1;
            //填装核心
            CreatePower(powerData.power, powerData.powerColor);
            Blink();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.from.powerController == null)
            return;
        if (numPreview.Value == 0)
        {
            numPreview.Value = 1;
            //填装核心
            CreatePowerPreview(powerData.power, powerData.powerColor);
            BlinkPreview();
        }
    }
}
