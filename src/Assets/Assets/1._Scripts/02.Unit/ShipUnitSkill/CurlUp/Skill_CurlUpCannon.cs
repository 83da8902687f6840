/*
 * On loss, the unit gains args[0] added power and shows skill text.
 */
using UnityEngine;

public class Skill_CurlUpCannon : ShipUnitSkill, ILose
{
    public void OnLose(DamageMaker damageMaker)
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        SkillTextFlow();
    }
}
