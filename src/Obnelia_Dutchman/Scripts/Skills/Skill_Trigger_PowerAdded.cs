/*
 * Doubles each positive damage bonus loaded onto this unit by loading a second PowerAdded of the
 * same amount, in both the real pass and the preview pass.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 伤害加成翻倍
/// </summary>
public class Skill_AddedDouble : ShipUnitSkill, IPowerAddedAdd
{
    private List<PowerData> self = new List<PowerData>();

    /// <summary>
    /// 当有伤害加成被加载时
    /// </summary>
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // Each copy is recorded in self before it is loaded, so if a copy comes back through this
        // hook it is skipped instead of doubled again. For example, add 3 loads one extra 3, for a
        // total of 6.
        if(add>0 && self.Contains(powerData)==false)
        {
            PowerData newPowerData = new PowerData(PowerDataType.PowerAdded, add);
            self.Add(newPowerData);

            shipUnitController.LoadPower(newPowerData, false);
            SkillTextFlow();
        }
    }
    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (add > 0 && self.Contains(powerData) == false)
        {
            PowerData newPowerData = new PowerData(PowerDataType.PowerAdded, add);
            self.Add(newPowerData);
            shipUnitController.LoadPowerPreview(newPowerData);
        }
    }
}
