/*
 * When triangled, loads args[0] added power into this unit and shows skill text; the preview loads
 * the same amount as preview power.
 */
using UnityEngine;

/// <summary>
/// 额外增加能量
/// </summary>
public class Skill_TrianglePowerCannon : ShipUnitSkill,ITriangle
{
    public void OnTriangle()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        SkillTextFlow();
    }
    public void OnTrianglePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }
}
