/*
 * Sets the global coin limit to args[0] at process init. It also doubles each pending coin gain
 * through the addCoinPre event.
 */
using UnityEngine;
using UnityEngine.Events;

public class TA_DoubleCoinButLimit : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.coinLimit = args[0];
    }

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
        // Changes the passed DynamicValue in place, so a gain of 3 reads as 6 for anything that
        // reads it after this handler.
        addNum.Value += addNum.Value;
        Blink();
    }
}
