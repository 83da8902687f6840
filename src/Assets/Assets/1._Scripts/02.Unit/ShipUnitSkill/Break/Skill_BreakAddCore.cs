/*
 * Each break adds one weight to the power core and a white entry to the colour core, with special
 * text. The preview does nothing.
 */
using UnityEngine;

public class Skill_BreakAddCore : ShipUnitSkill, IBreak
{
    public void OnBreak()
    {
        Singleton<PowerManager>.Instance().powerCore.AddWeight(1);
        Singleton<PowerManager>.Instance().powerColorCore.AddWeight(PowerColor.White);
        SkillTextFlowSpecial();
    }

    public void OnBreakPreview()
    {
    }
}
