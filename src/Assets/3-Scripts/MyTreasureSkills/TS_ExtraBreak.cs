/*
 * OnWinListener increments times and adds args[0] to the enemy break system when times reaches 3.
 * Outside turn calculation, OnUpdater recounts positive battle results against an enemy on every
 * tick and exposes args[0] through breakCount. breakCount is registered in the opposing ship's
 * break previews at battle init, and OnTurnCaculate clears both values.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 敌方休整时，第3回合制，破击点最大上限+n
/// </summary>
public class TS_ExtraBreak : TreasureSkill, ITurnCaculate, IWinListener, IUpdater
{
    //从第一轮开始，改值一直保留到本轮休整结束
    DynamicValue<int> breakCount = new DynamicValue<int>(0);
    int times = 0;
    ShipController target = null;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        target.staticBreakCountPreviews.Add(breakCount);
    }

    public void OnTurnCaculate()
    {
        breakCount.Value = 0;
        times = 0;
    }

    public void OnWinListener(BattleResultInfo battleResultInfo)
    {
        times++;
        if (times == 3)
        {
            Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
            Blink();
        }
    }
    int pre = 0;
    public void OnUpdater()
    {
        if (target == null)
            return;
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate)
            return;
        pre = times;
        breakCount.Value = 0;
        times = 0;
        // During the enemy's break turn, the values stay zeroed from just above. The
        // afterUpdatePowerShow event fires only when the count changed, for example from 2 to 3.
        if (Singleton<BattleManager>.Instance().enemyShip.breakSystem.breakTurn)
            return;
        foreach (var item in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            if (item.Value.result > 0 && item.Value.enemyShipController != null)
            {
                times++;
            }
        }
        if (times >= 3)
        {
            breakCount.Value = args[0];
        }
        if (pre != times)
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
    }
}
