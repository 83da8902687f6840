/*
 * When the unit's slots are all loaded, loads args[0] added power into this unit and shows skill
 * text; the preview loads the same amount as preview power.
 */
using UnityEngine;

/// <summary>
/// 四个插槽全部被装填满时增加能量
/// </summary>
public class Skill_UpgradeSqaure : ShipUnitSkill,ILoadFull
{
    public void OnLoadFull()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded,args[0]), false);
        SkillTextFlow();
    }
    public void OnLoadFullPreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded,args[0]));
    }
}
