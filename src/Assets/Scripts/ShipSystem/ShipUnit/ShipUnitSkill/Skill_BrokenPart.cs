/*
 * Gives its unit Buff_Permission at setup; on overclock it counts one break on the battle's enemy
 * ship, and the overclock preview marks one break of damage there instead.
 */
using UnityEngine;

/// <summary>
/// 己方节点状态全亮时
/// </summary>
public class Skill_BrokenPart : ShipUnitSkill,IOverclock
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        shipUnitController.AddBuff<Buff_Permission>();
    }

    public void OnOverclock(PowerData powerData)
    {
        Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(1);
    }
    public void OnOverclockPreview(PowerData powerData)
    {
        Singleton<BattleManager>.Instance().enemyShip.SignBreakDamagePreview(1);
    }
}
