/*
 * When triangled, creates args[0] power and shows skill text; the preview creates the same amount
 * as preview power.
 */
using UnityEngine;

/// <summary>
/// 生成技能自身能量
/// </summary>
public class Skill_TriangleCreatePower : ShipUnitSkill,ITriangle
{
    public void OnTriangle()
    {
        CreatePowers(args[0]);
        SkillTextFlow();
    }
    public void OnTrianglePreview()
    {
        CreatePowersPreview(args[0]);
    }
}
