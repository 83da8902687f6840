/*
 * While the normal skill is active, listens for the pre-add coin event and grants args[0] extra
 * coins each time coins are added. Spending any coin disables the treasure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class TS_CoinExtra : TreasureSkill, ICostCoin
{
    /// <summary>
    /// Static, so all instances share it. It holds the bonus values this skill creates, so if
    /// adding a bonus raises addCoinPre again with that same object, the handler returns instead of
    /// granting another bonus.
    /// </summary>
    static List<DynamicValue<int>> notTrigger = new List<DynamicValue<int>>();
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>>(EventName.addCoinPre, OnAddCoin);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>>(EventName.addCoinPre, OnAddCoin);
    }

    public void OnAddCoin(DynamicValue<int> addNum)
    {
        if (notTrigger.Contains(addNum))
            return;
        var dyIntValue = new DynamicValue<int>(args[0]);
        notTrigger.Add(dyIntValue);
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(dyIntValue);
        count.Value += args[0];
        Blink();
    }

    public void OnCostCoin(int costNum)
    {
        itemTreasure.DisableTreasure();
    }
    
}
