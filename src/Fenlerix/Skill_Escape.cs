/*
 * At the start of the player's turn, makes the enemy AI surrender with its own surrender text and
 * clears the rewards of the current wanted target.
 */
using UnityEngine;
using UnityEngine.Events;

public class Skill_Escape:ShipUnitSkill, IPlayerTurnPre
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        SkillTextFlow();
    }
	public void OnPlayerTurnPre(){
		(shipController as EnemyShipController).AIController.surrender = true;
		(shipController as EnemyShipController).AIController.SetSurrenderString("ExtraDes/92045_1");
		// The rewards are cleared, so this surrender yields nothing.
		Singleton<WantedManager>.Instance().wantedProcess.currentWanted.ClearRewards();
	}
}
