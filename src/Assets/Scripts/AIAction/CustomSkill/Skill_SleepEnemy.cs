/*
 * After the player's turn starts, puts one random opposite unit to sleep. Active devices that have
 * unit slots are preferred. Only when there are none is a random active cannon chosen instead, and
 * if there are neither, nothing happens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class Skill_SleepEnemy : ShipUnitSkill, IPlayerTurnPreAfter, IRangeEffectUnit
{
    public void OnPlayerTurnPreAfter()
    {
        List<ShipUnitController> devices = new List<ShipUnitController>();
        foreach (ShipUnitController shipUnit in OppositeShipDevices())
        {
            if (shipUnit.shipUnitActive && shipUnit.unitSlots.Count > 0)
            {
                devices.Add(shipUnit);
            }
        }

        if(devices.Count > 0)
        {
            RandomSleep(devices);
            return;
        }

        List<ShipUnitController> cannons = new List<ShipUnitController>();

        foreach (ShipUnitController shipUnit in OppositeShipCannons())
        {
            if (shipUnit.shipUnitActive)
            {
                cannons.Add(shipUnit);
            }
        }

        if(cannons.Count > 0)
        {
            RandomSleep(cannons);
        }


    }

    private void RandomSleep(List<ShipUnitController> shipUnits)
    {
        // The chosen unit gains a Sleep buff, and that buff's count rises by args[0].
        UtilsClass.GetRandom(shipUnits).AddBuff<Buff_Sleep>().count.Value += args[0];
        SkillTextFlowSpecial();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        var result = GetOppositeShipUnits();
        foreach (ShipUnitController shipUnit in result)
        {
            action(shipUnit);
        }
    }
}
