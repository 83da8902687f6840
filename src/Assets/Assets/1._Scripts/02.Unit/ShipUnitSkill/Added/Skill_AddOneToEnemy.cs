/*
 * On loss, adds one weight to the shared power core and shows special skill text.
 */
using UnityEngine;

public class Skill_AddOneToEnemy : ShipUnitSkill, ILose
{
    public void OnLose(DamageMaker damageMaker)
    {
        Singleton<PowerManager>.Instance().powerCore.AddWeight(1);
        SkillTextFlowSpecial();
    }
}
