/*
 * When triangled, creates a purple 9 power and a purple 1 power and shows skill text; the preview
 * creates the same pair as preview power.
 */
using UnityEngine;

/// <summary>
/// 为船体增加9和1点紫色能量
/// </summary>
public class Skill_TrianglePurpleNine : ShipUnitSkill,ITriangle
{
    public void OnTriangle()
    {
        CreatePower(9,PowerColor.Purple,true,false);
        CreatePower(1,PowerColor.Purple,true,false);
        SkillTextFlow();
    }
    public void OnTrianglePreview()
    {
        CreatePowerPreview(9, PowerColor.Purple);
        CreatePowerPreview(1, PowerColor.Purple);
    }
}
