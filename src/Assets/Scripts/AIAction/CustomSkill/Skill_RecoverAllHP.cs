/*
 * At the start of each player turn, restores the ship to full HP, yelling first only if it was
 * damaged.
 */
using UnityEngine;

public class Skill_RecoverAllHP : ShipUnitSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if(shipData.currentHP < shipData.maxHP)
        {
            ((EnemyShipController)shipController).AIController.Yell(new string[2] { "CustomYell/504_1", "CustomYell/504_2" });
        }
        shipData.SetHP_Battle(shipData.maxHP);
        SkillTextFlow();
    }
}
