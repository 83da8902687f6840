/*
 * Pilot 10001 comments when the player's own ship is healed and when a treasure from a fixed ID
 * list is added. It also reacts to heavy damage taken during an event. When an event or bounty
 * starts, it stores the player's HP in the shared count field, and OnEventOver compares against
 * that value.
 */
using Lean.Localization;

public class PM_10001 : PilotMono, IHealDamage_Normal, IEventStart, IEventBountyStart, IEventOver, IAdd
{    
    protected override void OnInitSay()
    {
        Say("PilotMono/10001/Init_1", "PilotMono/10001/Init_2");
    }

    protected override void WaitNoInput()
    {
          Say("PilotMono/10001/Idle_1", "PilotMono/10001/Idle_2", "PilotMono/10001/Idle_3");
    }

    public void OnHealDamage_Normal(ShipData shipData, int heal)
    {
        if (shipData!=Singleton<ShipDatasManager>.Instance().currentPlayerShipData)
        {
            return;
        }
        Say("PilotMono/10001/TriggerTalent_1", "PilotMono/10001/TriggerTalent_2", "PilotMono/10001/TriggerTalent_3");
    }

    public void OnEventStart(EventGroupItem eventGroupItem)
    {
        count = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP;
    }

    public void OnEventBountyStart(int id)
    {
        count = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP;
    }

    public void OnEventOver()
    {
        // Speaks when the event cost at least 8 HP since the stored value. With count 30, a
        // current HP of 21 gives 9 and speaks, 22 gives 8 and also speaks, and 23 stays silent.
        if (count - Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP >= 8)
        {
            Say("EventDamage");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 3021 || itemTreasure.treasureID == 3022 || itemTreasure.treasureID == 3014 || itemTreasure.treasureID == 3015 || itemTreasure.treasureID == 4018)
        {
            Say("PilotMono/10001/GetTreasure");
        }
    }
}
