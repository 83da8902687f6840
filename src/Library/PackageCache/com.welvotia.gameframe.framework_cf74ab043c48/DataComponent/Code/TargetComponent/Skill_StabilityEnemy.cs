/*
 * Sets the amount of each power loaded into this unit to args[0], live or in preview. For example,
 * loading 5 with args[0] = 2 leaves 2.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Skill_StabilityEnemy : ShipUnitSkill,ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        powerData.power = args[0];
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        powerData.power = args[0];
    }
}
