/*
 * When triangled, loads args[0] extra power into this unit and shows skill text; the preview loads
 * the same amount as preview power.
 */
using UnityEngine;

/// <summary>
/// 增加能量
/// </summary>
public class Skill_TrianglePower : ShipUnitSkill,ITriangle
{
    public void OnTriangle()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
    }
    public void OnTrianglePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }
}
