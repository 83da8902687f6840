/*
 * After the player's turn in battle round 2, raises the power of each core in hand by 2 and
 * flashes the treasure.
 */
using UnityEngine;
using DG.Tweening;
public class TS_CoreUpSecondTurn : TreasureSkill, IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        if (IsBattleRoundEqualTo(2))
        {
            foreach (var power in Singleton<PowerManager>.Instance().GetHandPowers())
            {
                power.power += 2;
            }
            Blink();
        }
    }
}
