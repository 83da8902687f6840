/*
 * Speaks pilot lines at init, when idle, and at each bounty start while ItemManager's itemUnits
 * collection holds at least one entry. The start-bounty listener is added in InitNormalSkill and
 * removed in RemoveNormalSkill.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10038 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10038/Init_1", "PilotMono/10038/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10038/Idle_1", "PilotMono/10038/Idle_2", "PilotMono/10038/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
    }
    void StartBounty()
    {
        // An empty collection stays silent; the count is read fresh at each event.
        if (Singleton<ItemManager>.Instance().itemUnits.Count > 0)
        {
            Say("PilotMono/10038/ChangeUnit_1", "PilotMono/10038/ChangeUnit_2", "PilotMono/10038/ChangeUnit_3");
        }
    }
}
