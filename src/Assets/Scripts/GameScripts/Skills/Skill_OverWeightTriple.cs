/*
 * Makes every power load into this unit worth three times its value. It does this by loading twice
 * the loaded amount again as extra power.
 */
using UnityEngine;

public class Skill_OverWeightTriple : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // For example, a load of 4 adds an extra 8, so the unit receives 12 in all.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, 2 * powerData.power), false);
        SkillTextFlow();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, 2 * powerData.power));
    }
}
