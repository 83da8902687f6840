/*
 * Pilot dialogue that listens on EventCenter for one talent trigger event and comments on rarity-2
 * treasures. The event name is built by appending "50009" to EventName.talentTrigger. It is added
 * in InitNormalSkill and removed in RemoveNormalSkill using the same concatenation.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10009 : PilotMono,
    IAdd
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        // Built with the same concatenated key as RemoveNormalSkill, so subscribing and
        // unsubscribing refer to one event.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.talentTrigger+"50009", TalentTrigger);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.talentTrigger + "50009", TalentTrigger);

    }

    private void TalentTrigger()
    {
        Say("PilotMono/10009/TriggerTalent");
    }

    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10009/Init_1", "PilotMono/10009/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10009/Idle_1", "PilotMono/10009/Idle_2", "PilotMono/10009/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Reads rarity from dataTreasure rather than the ID, so every treasure with Rare 2 speaks.
        if (itemTreasure.dataTreasure.Rare == 2)
        {
            Say(new string[]
                { "PilotMono/10009/GetTreasure_1", "PilotMono/10009/GetTreasure_2"});
        }
    }
}
