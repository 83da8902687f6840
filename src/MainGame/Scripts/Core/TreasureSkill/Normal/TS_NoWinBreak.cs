/*
 * Applies a break count of args[0] to the enemy ship at the end of turn calculation, unless the
 * player wins a line. breakCount is set to args[0] before calculation, zeroed by any win, and read
 * at the end. OnUpdater recomputes it from the current battle results to keep the value registered
 * with the opposite controller current. It fires afterUpdatePowerShow whenever the value changes.
 */
using Utils;

public class TS_NoWinBreak : TreasureSkill, ITurnCaculatePre, IWinListener, ITurnCaculateEnd, IUpdater
{
    /// <summary>
    /// The opposite controller is captured at battle init and stays null until then, which
    /// OnUpdater checks.
    /// </summary>
    ShipController target;
    DynamicValue<int> breakCount = new DynamicValue<int>(0);
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        target.staticBreakCountPreviews.Add(breakCount);
    }

    public void OnTurnCaculateEnd()
    {
        if (breakCount.Value > 0)
        {
            // The count goes to the battle manager's enemyShip break system, not through target.
            Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(breakCount.Value);
            Blink();
        }
    }

    public void OnTurnCaculatePre()
    {
        breakCount.Value = args[0];
    }

    public void OnWinListener(BattleResultInfo battleResultInfo)
    {
        breakCount.Value = 0;
    }

    int pre;
    public void OnUpdater()
    {
        if (target == null)
        {
            return;
        }
        pre = breakCount.Value;
        breakCount.Value = args[0];
        //如果有我打中的目标，则取消生成值
        foreach (System.Collections.Generic.KeyValuePair<int, BattleResultInfo> keyValuePair in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            // Any result above zero that has an enemy ship cancels the break; for example, results
            // of 0 and 2 give a breakCount of 0.
            if (keyValuePair.Value.result > 0 && keyValuePair.Value.enemyShipController != null)
            {
                breakCount.Value = 0;
                break;
            }
        }
        // The show event fires only on a change, so repeated updates with the same results stay
        // quiet.
        if (pre != breakCount.Value)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
        }
    }
}
