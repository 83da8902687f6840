/*
 * When a wanted is first initialized against a Normal enemy, empties its unit choices and offers
 * Rare 2 treasure choices instead.
 */
using UnityEngine;

public class TA_GetOneLoseOne: TalentSkill
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();


        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
    }

    private void WantedInit()
    {
        var wanted = Singleton<WantedManager>.Instance().wantedProcess.currentWanted;

        if (wanted.enemyData.EnemyType == (int)EnemyType.Normal)
        {
            if (wanted.unitChoiceIDs.Count > 0)
            {
                // Unit choices are emptied, while treasure choices below are added to rather than
                // replaced.
                wanted.unitChoiceIDs.Clear();
            }
            // Draws Define.defineValue.treasureChoiceNum treasures, each limited to Rare 2.
            var items = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum, RandomRareLimit.OnlyRare_2);
            foreach (var item2 in items)
            {
                wanted.treasureChoiceIDs.Add(item2.ID);
                // Each offered treasure is removed from the pool, so it cannot be drawn from there
                // again.
                Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(item2);
            }
        }
    }
}
