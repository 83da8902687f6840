/*
 * Each sleep event for a unit that passes IsSameFlag gives this unit args[0] added power, live or
 * in preview. Its range effect covers every unit from GetShipUnits except this one.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Skill_SleepPowerUp : ShipUnitSkill, ISleep,IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        var list = GetShipUnits();
        foreach (var shipUnitController in list)
        {
            if(shipUnitController!=this.shipUnitController)
            action(shipUnitController);
        }
    }

    public void OnSleep(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            // this.shipUnitController is needed because the parameter shadows the field. The power
            // goes to this skill's unit, not to the unit that fell asleep.
            this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            SkillTextFlowSpecial();
        }
    }

    public void OnSleepPreview(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        
    }
}
