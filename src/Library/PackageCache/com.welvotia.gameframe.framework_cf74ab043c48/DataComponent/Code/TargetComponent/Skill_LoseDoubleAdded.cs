/*
 * On losing, loads a second PowerAdded entry equal to the unit's current added-power total,
 * doubling it.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Skill_LoseDoubleAdded : ShipUnitSkill,ILose
{
    public void OnLose(DamageMaker damageMaker)
    {
        var num = shipUnitController.GetUnitPowerAddedTotal();
        if (num > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, num));
            SkillTextFlow();
        }
    }
}
