/*
 * On use, loads args[0] added power into this unit and shows skill text; the use preview loads the
 * same amount as preview power.
 */
using UnityEngine;

/// <summary>
/// 本回合使用时增加能量
/// </summary>
public class Skill_TurnPowerOnce : ShipUnitSkill,IUse
{
    public void OnUse()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded,args[0]), false);
        SkillTextFlow();
    }

    public void OnUsePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded,args[0]));
    }
}
