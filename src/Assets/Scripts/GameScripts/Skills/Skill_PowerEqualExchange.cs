/*
 * After every power load into this unit, loads extra power equal to the ship's current exchange
 * value. The preview handler uses the ship's preview exchange value instead.
 */
using UnityEngine;

/// <summary>
/// 单位币平衡（交错网格）
/// </summary>
public class Skill_PowerEqualExchange : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, shipController.shipData.currentExchange), false);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // The preview reads previewCurrentExchange so preview exchange changes are reflected
        // without touching shipData.
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, shipController.previewCurrentExchange));
    }
}
