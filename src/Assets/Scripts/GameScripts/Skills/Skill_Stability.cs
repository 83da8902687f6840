/*
 * Forces every power loaded into this unit to the fixed value args[0]. It does so by overwriting
 * the power field of the PowerData being loaded.
 */
using UnityEngine;

public class Skill_Stability : ShipUnitSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // For example, with args[0] of 3, a load of 7 arrives as 3.
        powerData.power = args[0];
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        powerData.power = args[0];
    }
}
