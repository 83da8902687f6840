/*
 * Loads an added-power entry of args[0] onto its own unit on the triangle hook, and loads the same
 * entry through the preview path without the skill text.
 */
using UnityEngine;

/// <summary>
/// 敌方蓄力打进攻
/// </summary>
public class Skill_TrianglePowerCannonEnemy : ShipUnitSkill, ITriangle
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
