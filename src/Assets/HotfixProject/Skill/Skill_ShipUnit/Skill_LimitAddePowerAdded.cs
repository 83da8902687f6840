/*
 * Adds one added power to this unit at each player-turn pre-after step and shows the skill text.
 */
using UnityEngine;

public class Skill_LimitAddePowerAdded : ShipUnitSkill, IPlayerTurnPreAfter
{
    public void OnPlayerTurnPreAfter()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, 1), false);
        SkillTextFlow();
    }
}
