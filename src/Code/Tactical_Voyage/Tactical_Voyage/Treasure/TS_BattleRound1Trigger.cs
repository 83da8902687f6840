/*
 * Sets the global battleToFirstRoundTrigger flag only when the added treasure is this skill's own.
 */
using UnityEngine;

public class TS_BattleRound1Trigger : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Define.defineValue.battleToFirstRoundTrigger = true;
        }
    }
}
