/*
 * Speaks pilot lines at init, when idle, whenever the normal exchange-add event fires, and at
 * bounty start when the current wanted enemy has EnemyType 2. Both listeners are added in
 * InitNormalSkill and must be removed in RemoveNormalSkill with the same delegates.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10032 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10032/Init_1", "PilotMono/10032/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10032/Idle_1", "PilotMono/10032/Idle_2", "PilotMono/10032/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.exchangeAdd_normal, OnAddExchange);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.exchangeAdd_normal, OnAddExchange);
    }
    void StartBounty()
    {
        // Reads the wanted-process chain at event time, so currentWanted and its enemyData must
        // already be set when start-bounty fires.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
        {
            Say("PilotMono/10032/BossOver_1", "PilotMono/10032/BossOver_2");
        }
    }
    void OnAddExchange(ShipData shipData,int add)
    {
        // Ignores the ship and the amount, so every exchange add speaks.
        Say("PilotMono/10032/AddExchange");
    }
}
