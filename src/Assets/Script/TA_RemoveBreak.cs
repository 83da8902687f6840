/*
 * At the start of each player turn, calls BreakCount(args[0]) on the enemy ship's break system and
 * blinks.
 */
using UnityEngine;

public class TA_RemoveBreak : TalentSkill , IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
        Blink();
    }
}
