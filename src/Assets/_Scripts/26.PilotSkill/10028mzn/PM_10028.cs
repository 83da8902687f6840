/*
 * Pilot dialogue with no treasure hook. It listens for the EventCenter alleventStart event, which
 * carries an int ID, between InitNormalSkill and RemoveNormalSkill, and speaks on event 510. Three
 * unit IDs have a line through IAddAUnit.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10028 : PilotMono,
    IAddAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10028/Init_1", "PilotMono/10028/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10028/Idle_1", "PilotMono/10028/Idle_2", "PilotMono/10028/Idle_3" });
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.alleventStart, AllEventStart);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.alleventStart, AllEventStart);
    }

    private void AllEventStart(int id)
    {
        // Only event ID 510 speaks. Every other started event is ignored.
        if (id==510)
        {
            Say(new string[]
                { "PilotMono/10028/EnterEvent_1", "PilotMono/10028/EnterEvent_2"});
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Three unit IDs share one line. Other units are silent.
        if (unitData.id==11008||unitData.id==22016||unitData.id==80001)
        {
            Say("PilotMono/10028/GetUnit");
        }
    }
}
