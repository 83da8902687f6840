/*
 * Watches star coins and, the first time starCoin reaches args[0], adds bounty event 220, marks
 * the talent triggered and raises the talentTrigger + 50009 event. Init runs Handle once so enough
 * coins already held trigger at once.
 */
using Tool.Database;
using UnityEngine;

public class TA_Process_TreasureChoice : TalentSkill, IAddCoin, ICostCoin
{
    public override void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);

        count.Value = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
        countLimit.Value = args[0];

        SignProcessText();

        Handle();
    }

    public void OnAddCoin(int addNum)
    {
        Handle();
    }

    public void OnCostCoin(int costNum)
    {
        Handle();
    }

    void Handle()
    {
        // Once triggered, the progress count stops updating.
        if (talent.trigger)
        {
            return;
        }

        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin >= args[0])
        {
            AddBountyEvent(220);

            talent.trigger = true;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50009);
            Blink();
        }

        count.Value = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
    }
}
