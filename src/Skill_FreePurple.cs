/*
 * Creates args[0] power when used: white while the unit is level 1, purple at any other level,
 * with a matching preview path.
 */
using UnityEngine;

public class Skill_FreePurple : ShipUnitSkill,IUse
{
    public void OnUse()
    {
        if (shipUnitController.unitData.lv == 1)
        {
            CreatePower(args[0], PowerColor.White);
        }
        else
        {
            CreatePower(args[0], PowerColor.Purple);
        }
        SkillTextFlow();
    }
    public void OnUsePreview()
    {
        if (shipUnitController.unitData.lv == 1)
        {
            CreatePowerPreview(args[0], PowerColor.White);
        }
        else
        {
            CreatePowerPreview(args[0], PowerColor.Purple);
        }
    }
}
