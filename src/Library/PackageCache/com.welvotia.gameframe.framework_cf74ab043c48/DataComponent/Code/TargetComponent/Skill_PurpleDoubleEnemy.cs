/*
 * Whenever power is loaded into this unit, loads a matching PowerExtra entry of the same amount.
 * The preview path does the same through LoadPowerPreview.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Skill_PurpleDoubleEnemy : ShipUnitSkill,ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        // For example, loading 3 power adds a further PowerExtra entry of 3.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
        SkillTextFlow();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
    }
}
