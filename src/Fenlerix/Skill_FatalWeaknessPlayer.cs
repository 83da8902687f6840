/*
 * Hooks DamagedMul into each power data line container of its ship. The hook adds 1 damage taken
 * on the line at this unit's row while the unit is still on the ship. RemoveBattleSkill unhooks
 * the same method group, and OnLose only shows text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

//•	【物理】[战斗开始]：若敌方船体被破坏，本回合下一行的玩家单位额外承受1点伤害。[觉醒]："""只要努力的话，‘万一‘就有可能发生。"""
public class Skill_FatalWeaknessPlayer : ShipUnitSkill, ILose
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        foreach (KeyValuePair<int, PowerDataLineContainer> item in shipController.powerDataLineContainers)
        {
            item.Value.AddDamagedMuls(this.DamagedMul);
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Without a ship controller there are no containers to unhook from.
        if (shipController == null) { return; }
        foreach (KeyValuePair<int, PowerDataLineContainer> item in shipController.powerDataLineContainers)
        {
            item.Value.RemoveDamagedMuls(this.DamagedMul);
        }
    }

    private int DamagedMul(PowerDataLineContainer powerDataLineContainer)
    {
        // A unit in shipUnitControllersRemove contributes 0, so a destroyed unit stops the
        // penalty.
        if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return 0;
        }
        // Example: with the unit at coor.y 2, only the line container for row 2 gets the extra 1.
        if (powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
        {
            return 1;
        }
        return 0;
    }

   
    public void OnLose(DamageMaker damageMaker)
    {
        // OnLose uses plain text here, not the special variant.
        SkillTextFlow();
    }
}
