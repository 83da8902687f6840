/*
 * Speaks pilot lines by key at init, when idle, when treasure 5025 is added and on entering a
 * shop, and makes a remark at bounty start based on a coin value. The value arrives through the
 * talent-trigger event at offset 50030. It waits in a field until the next start-bounty event
 * reads it and clears it.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10030 : PilotMono, IAdd, IEnterShop
{
    /// <summary>
    /// Pending value from TalentTrigger; 0 means there is nothing to remark on.
    /// </summary>
    int coin = 0;
    protected override void OnInitSay()
    {
        Say("PilotMono/10030/Init_1", "PilotMono/10030/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10030/Idle_1", "PilotMono/10030/Idle_2", "PilotMono/10030/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.talentTrigger + 50030, TalentTrigger);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.talentTrigger + 50030, TalentTrigger);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
    }
    
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 5025)
        {
            Say("PilotMono/10030/GetTreasure");
        }
    }
    void TalentTrigger(int coin)
    {
        this.coin = coin;
    }
    void StartBounty()
    {
        if (coin != 0)
        {
            // A value of 10 or less, including a negative one, gives one line, 40 or more gives
            // the other, and 11 to 39 gives nothing. For example, 25 is just cleared.
            if (coin <= 10)
            {
                Say("PilotMono/10030/Random_2");
            }
            if (coin >= 40)
            {
                Say("PilotMono/10030/Random_1");
            }
            coin = 0;
        }
    }
    public void OnEnterShop()
    {
        Say("PilotMono/10030/EnterShop_1", "PilotMono/10030/EnterShop_2");
    }
}
