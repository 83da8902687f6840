/*
 * Adds break count to the enemy for each battle result in which the player side has a controller
 * and a positive total while the enemy side has none. OnTurnCaculate counts those results, and
 * OnTurnCaculateEnd applies the count and clears it. OnUpdater recounts outside the TurnCaculate
 * status so the opposite ship's break preview, which holds this same breakCount object, stays
 * current.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TS_BreakWhenMiss : TreasureSkill, ITurnCaculate, ITurnCaculateEnd, IUpdater
{
    /// <summary>
    /// The same object is added to the target's staticBreakCountPreviews, so every change here is
    /// visible through that list.
    /// </summary>
    DynamicValue<int> breakCount = new DynamicValue<int>(0);

    ShipController target;
    int pre;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        target.staticBreakCountPreviews.Add(breakCount);
    }

    public void OnTurnCaculate()
    {
        breakCount.Value = 0;

        foreach (var item in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            // For example, three results with only the player side set and totals above zero give
            // a breakCount of 3.
            if (item.Value.playerShipController != null
                && item.Value.enemyShipController == null
                && item.Value.playerTotal > 0)
            {
                breakCount.Value++;
            }
        }
    }

    public void OnTurnCaculateEnd()
    {
        if (breakCount.Value > 0)
        {
            Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(breakCount.Value);
            Blink();
            // Cleared after it is applied, so the shared preview drops back to zero.
            breakCount.Value = 0;
        }
    }

    public void OnUpdater()
    {
        if (target == null)
        {
            return;
        }

        // Skipped during TurnCaculate so this recount cannot overwrite the value OnTurnCaculate
        // set before OnTurnCaculateEnd reads it.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate)
        {
            return;
        }

        pre = breakCount.Value;
        breakCount.Value = 0;

        foreach (var item in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            if (item.Value.playerShipController != null
                && item.Value.enemyShipController == null
                && item.Value.playerTotal > 0)
            {
                breakCount.Value++;
            }
        }

        // afterUpdatePowerShow fires only when the recount differs from the value before it.
        if (pre != breakCount.Value)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
        }
    }
}
