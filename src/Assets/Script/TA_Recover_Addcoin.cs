/*
 * Turns healing on this talent's own ship into coins, one per point healed, and keeps a running
 * total shown in the slot. The hpHealed listener lives only while the battle skill is active.
 * Process init removes treasure 3005 from the pool.
 */
using Tool.Database;
using UnityEngine;

public class TA_Recover_Addcoin : TalentSkill, IHealDamage_Normal, IProcessInited
{
    public override void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);

        SignProcessText();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.hpHealed, OnHealDamage_Normal);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.hpHealed, OnHealDamage_Normal);
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            slotResult.processText.text = count.Value.ToString();
        }
    }

    public void OnHealDamage_Normal(ShipData shipData, int heal)
    {
        // Heals on other ships are ignored.
        if (this.shipData != shipData)
        {
            return;
        }
        // Heals of zero or less, or a missing wantedProcess, add nothing.
        if (Singleton<WantedManager>.Instance().wantedProcess != null && heal > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(heal);
            count.Value += heal;
            Blink();
        }
    }

    public void OnProcessInited()
    {
        Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(3005));
    }
}
