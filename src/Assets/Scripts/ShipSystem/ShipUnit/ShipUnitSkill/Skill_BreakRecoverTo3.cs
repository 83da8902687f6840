/*
 * Sets the owning enemy ship's break count to 3 the first time this unit's own gun is loaded with
 * power, yelling first if the count was not already 3.
 */
using UnityEngine;

/// <summary>
/// （进度不为三时）自身火炮首次装填能量时 将带抢进度恢复为3
/// </summary>
public class Skill_BreakRecoverTo3 : ShipUnitSkill,IPowerLoaded
{
    private bool hasLoaded;

    public void OnPowerLoaded(PowerData powerData)
    {
        // Power loads for other units are skipped, and hasLoaded limits the skill to one trigger.
        if (powerData.shipUnitController!=shipUnitController || hasLoaded)
        {
            return;
        }
        hasLoaded = true;

        if (((EnemyShipController) shipController).breakSystem.breakCount.Value != 3)
        {
            ((EnemyShipController) shipController).AIController.Yell("CustomYell/109_1",1f);
        }
        ((EnemyShipController) shipController).breakSystem.SetBreakTo(3);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}
