/*
 * Pilot dialogue that speaks when a unit choice starts, through an EventCenter unitChoiceStart
 * listener added in InitNormalSkill and removed in RemoveNormalSkill. It also has one treasure
 * line.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10029 : PilotMono,
    IAdd
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10029/Init_1", "PilotMono/10029/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10029/Idle_1", "PilotMono/10029/Idle_2", "PilotMono/10029/Idle_3" });
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.unitChoiceStart, UnitChoice);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.unitChoiceStart, UnitChoice);
    }

    private void UnitChoice()
    {
        // There is no condition, so every unitChoiceStart event while subscribed plays a line from
        // this set.
        Say(new string[]
            { "PilotMono/10029/GetUnit_1", "PilotMono/10029/GetUnit_2", "PilotMono/10029/GetUnit_3"});
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure 5017 speaks.
        if (itemTreasure.treasureID==5017)
        {
            Say("PilotMono/10029/GetTreasure");
        }
    }
}
