/*
 * Loads extra power of args[0] onto this unit when a same-flag unit is loaded from the one and
 * only power left in the hand.
 */
using UnityEngine;

public class Skill_InfCannon : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Loads whose source power has no powerController are ignored.
        if (powerData.from.powerController == null)
        {
            return;
        }
        // Both conditions must hold: the hand count is exactly 1, and that single hand entry is
        // the source of this load.
        if (PowerManager.Instance().GetHandPowersNum() == 1 && PowerManager.Instance().GetHandPowers()[0] == powerData.from)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            SkillTextFlow();
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        // The preview compares the preview hand entry with the preview mapped from the source
        // energy, while the count still comes from the real hand.
        if (PowerManager.Instance().GetHandPowersNum() == 1 && PowerManager.Instance().GetHandPowersPreview()[0] == PowerManager.Instance().GetPreviewByEnergyData(powerData.from))
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
}
