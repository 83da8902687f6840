/*
 * Each time this skill's win hook fires, loads args[0] into its own unit as PowerAdded.
 */
using UnityEngine;

public class Skill_PowerUpByWin : ShipUnitSkill, IWin
{
    public void OnWin(DamageMaker damageMaker)
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        SkillTextFlow();
    }
}
