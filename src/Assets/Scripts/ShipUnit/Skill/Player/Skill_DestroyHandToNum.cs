/*
 * When power is loaded into this unit, it creates two separate Purple 5-power entries, plays the
 * skill text and then removes itself. The preview mirrors this with the preview power calls and
 * the preview removal.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 此机体在手上时，生成2个紫色5
/// </summary>
public class Skill_DestroyHandToNum : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePower(5, PowerColor.Purple);
        CreatePower(5, PowerColor.Purple);
        SkillTextFlow();
        // The power is created before the removal.
        shipController.RemoveUnit(shipUnitController);
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        CreatePowerPreview(5, PowerColor.Purple);
        CreatePowerPreview(5, PowerColor.Purple);
        shipController.RemoveUnitPreview(shipUnitController);
    }
}
