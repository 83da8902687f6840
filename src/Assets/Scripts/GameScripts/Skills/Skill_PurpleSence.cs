/*
 * When a purple power loads into this unit, adds args[0] more as PowerAdded. The preview handler
 * mirrors this.
 */
using UnityEngine;

public class Skill_PurpleSence : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // Any other colour is ignored.
        if (powerData.powerColor == PowerColor.Purple)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            SkillTextFlow();
        }
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if (powerData.powerColor == PowerColor.Purple)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }
}
