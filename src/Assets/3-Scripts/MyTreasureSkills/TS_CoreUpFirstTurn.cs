/*
 * After the player's turn in battle round 1, raises the power of each core in hand by 1 and
 * flashes the treasure.
 */
using UnityEngine;
using DG.Tweening;
public class TS_CoreUpFirstTurn : TreasureSkill, IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        if (IsBattleRoundEqualTo(1))
        {
            foreach (var power in Singleton<PowerManager>.Instance().GetHandPowers())
            {
                power.power += 1;
            }
            Blink();
        }
    }
}
