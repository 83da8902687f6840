/*
 * When power is loaded into this unit, the same amount is created again in the color returned by
 * PowerColorCore.GetLowerPowerColor. Then 1 extra power is created, Blue by default and Purple at
 * level 2. Example: loading 4 at level 2 gives 4 of the lower color plus 1 Purple. The preview
 * mirrors these steps.
 */
using DG.Tweening;
using UnityEngine;


/// <summary>
/// 能量提取
/// </summary>
public class Skill_EnergyExtract : ShipUnitSkill, IPowerLoaded
{

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        PowerColor lowerPowerColor = PowerColorCore.GetLowerPowerColor(powerData.powerColor);
        CreatePower(powerData.power, lowerPowerColor);
        PowerColor extraPowerColor = PowerColor.Blue;
        // Only level 2 switches the extra power to Purple; every other level keeps Blue.
        if (shipUnitController.unitData.lv == 2)
        {
            extraPowerColor = PowerColor.Purple;
        }
        CreatePower(1, extraPowerColor);
        SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        PowerColor lowerPowerColor = PowerColorCore.GetLowerPowerColor(powerData.powerColor);
        CreatePowerPreview(powerData.power, lowerPowerColor);
        PowerColor extraPowerColor = PowerColor.Blue;
        if (shipUnitController.unitData.lv == 2)
        {
            extraPowerColor = PowerColor.Purple;
        }
        CreatePowerPreview(1, extraPowerColor);
    }
}
