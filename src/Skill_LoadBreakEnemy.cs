using UnityEngine;

/// <summary>
/// A load into this unit adds args[0] to the enemy ship's break count and then removes this unit,
/// so it fires only once; preview marks the break damage and the removal.
/// </summary>
public class Skill_LoadBreakEnemy : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
        shipController.RemoveUnit(shipUnitController);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        Singleton<BattleManager>.Instance().enemyShip.SignBreakDamagePreview(args[0]);
        shipController.RemoveUnitPreview(shipUnitController);
    }
}
