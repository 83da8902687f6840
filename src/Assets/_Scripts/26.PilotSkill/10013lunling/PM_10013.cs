/*
 * Pilot dialogue that subscribes to the EventCenter startBounty event between InitNormalSkill and
 * RemoveNormalSkill. It speaks when the current bounty's enemy type is 2, and has a treasure line
 * for one ID.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10013 : PilotMono,
    IAdd
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10013/Init_1", "PilotMono/10013/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10013/Idle_1", "PilotMono/10013/Idle_2", "PilotMono/10013/Idle_3" });
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, OnStartBounty);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, OnStartBounty);
    }

    private void OnStartBounty()
    {
        // Reads the current wanted entry from WantedManager when the event fires, so currentWanted
        // and its enemyData must already be set by then. EnemyType 2 speaks; any other type is
        // silent.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
        {
            Say(new string[]
                { "PilotMono/10013/BountyPanel_1", "PilotMono/10013/BountyPanel_2"});
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure 5006 speaks.
        if (itemTreasure.treasureID==5006)
        {
            Say("PilotMono/10013/GetTreasure");
        }
    }
}
