/// <summary>
/// Counts coin gains, adds bounty event 300 for every full threshold reached and subtracts that
/// threshold each time. It keeps countLimit equal to the threshold for the "count/limit" text.
/// </summary>
public class TA_BothSideMaster : TalentSkill, IAddCoin
{
    public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        // Must follow base.Init, because Init clears the counter callbacks.
        SignProcessText();
        Check();
    }

    public void OnAddCoin(int addNum)
    {
        count.Value += addNum;
        Check();
    }

    public void Check()
    {
        var requestNum = args[0];
        var globalValue = GetTalentGlobalValue(dataTalent.ID);
        if (globalValue != 0)
        {
            // A nonzero global value overrides args[0].
            requestNum = globalValue;
        }
        if (count.Value >= requestNum)
        {
            AddBountyEvent(300);
            // Example: with a threshold of 10 and a count of 25, the recursive call adds two
            // events, leaves 5 and blinks once.
            count.Value -= requestNum;
            if (count.Value >= requestNum)
            {
                Check();
            }
            else
            {
                Blink();
            }
        }
        if (countLimit.Value != requestNum)
        {
            countLimit.Value = requestNum;
        }
    }
}
