/*
 * At player turn start during the enemy ship's break turn, yells once if any of its units has a
 * ghost skill not yet triggered; the loop returns at the first such unit.
 */
using UnityEngine;

public class AIC_Ghost : AIController, IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        if ((shipController as EnemyShipController).breakSystem.breakTurn)
        {
            foreach (var unit in GetShipUnits())
            {
                if (unit.skill is Skill_Ghost ghost && !ghost.triggerTurn)
                {
                    Yell("CustomYell/301_1", "CustomYell/301_2");
                    return;
                }
            }
        }
    }
}
