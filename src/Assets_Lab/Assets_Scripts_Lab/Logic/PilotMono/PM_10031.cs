/*
 * Speaks pilot lines at init, when idle and when unit 80809 is removed. It also warns of low hull
 * whenever current HP is below 10, checked both on normal damage and at bounty start. Only the
 * start-bounty listener is registered here; the other reactions are interface methods.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10031 : PilotMono, IRemoveAUnit, ITakeDamage_Normal
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10031/Init_1", "PilotMono/10031/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10031/Idle_1", "PilotMono/10031/Idle_2", "PilotMono/10031/Idle_3");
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
        // Uses the same threshold as OnTakeDamage_Normal: HP 9 speaks, HP 10 does not.
        if (shipData.currentHP < 10)
        {
            Say("PilotMono/10031/HPDamage_1", "PilotMono/10031/HPDamage_2");
        }
    }
    public void OnRemoveAUnit(UnitData unitData)
    {
        if (unitData.id == 80809)
        {
            Say("PilotMono/10031/LoseUnit");
        }
    }
    public void OnTakeDamage_Normal(ShipData shipData, int damage)
    {
        // This reads the shipData parameter, which hides the member that StartBounty reads.
        if (shipData.currentHP < 10)
        {
            Say("PilotMono/10031/HPDamage_1", "PilotMono/10031/HPDamage_2");
        }
    }
}
