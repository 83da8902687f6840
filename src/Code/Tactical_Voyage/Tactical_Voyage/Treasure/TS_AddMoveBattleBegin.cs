/*
 * At the start of the player's turn in battle round 2, calls SetMove_Battle(1) on the current
 * player ship data and blinks.
 */
using UnityEngine;

public class TS_AddMoveBattleBegin : TreasureSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(2))
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Battle(1);
            Blink();
        }
    }
}
