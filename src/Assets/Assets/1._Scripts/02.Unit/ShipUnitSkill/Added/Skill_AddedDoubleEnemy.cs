/*
 * Doubles each positive power-added gain on this unit by loading an equal extra gain, for real and
 * in preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_AddedDoubleEnemy : ShipUnitSkill, IPowerAddedAdd
{
    /// <summary>
    /// Powers this skill created, skipped if reported back so a gain is doubled only once.
    /// </summary>
    List<PowerData> self = new List<PowerData>();

    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        
        // E.g. add 3 loads an extra 3; zero or negative adds nothing.
        if (add > 0 && !self.Contains(powerData))
        {
            PowerData newPowerData = new PowerData(PowerDataType.PowerAdded, add);
            self.Add(newPowerData);
            shipUnitController.LoadPower(newPowerData);
            SkillTextFlow();
        }
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        
        if (add > 0 && !self.Contains(powerData))
        {
            PowerData newPowerData = new PowerData(PowerDataType.PowerAdded, add);
            self.Add(newPowerData);
            // Preview path: same extra power, shown without skill text.
            shipUnitController.LoadPowerPreview(newPowerData);
        }
    }
}
