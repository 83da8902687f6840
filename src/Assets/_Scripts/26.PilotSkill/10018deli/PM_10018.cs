/*
 * Pilot dialogue that listens for the EventCenter optionTrigger event, registered in
 * InitNormalSkill and removed in RemoveNormalSkill. It speaks when a triggered option has a
 * nonzero raceSpecial, and one treasure ID also has a line.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10018 : PilotMono,
    IAdd
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10018/Init_1", "PilotMono/10018/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10018/Idle_1", "PilotMono/10018/Idle_2", "PilotMono/10018/Idle_3" });
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<Option>(EventName.optionTrigger, OnOption);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<Option>(EventName.optionTrigger, OnOption);
    }

    private void OnOption(Option option)
    {
        // A raceSpecial of 0 stays silent. Any other value, positive or negative, speaks.
        if (option.raceSpecial!=0)
        {
            Say(new string[]
                { "PilotMono/10018/Event_1", "PilotMono/10018/Event_2", "PilotMono/10018/Event_3"});
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure 5013 speaks.
        if (itemTreasure.treasureID==5013)
        {
            Say("PilotMono/10018/GetTreasure");
        }
    }
}
