/*
 * Pilot dialogue about bounties whose enemy type is 2. It subscribes to startBounty and reOver in
 * InitNormalSkill and removes both in RemoveNormalSkill. Each handler reads the current wanted
 * entry from WantedManager to decide whether to speak. One treasure ID also has its own line.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10020 : PilotMono,
    IAdd
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10020/Init_1", "PilotMono/10020/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10020/Idle_1", "PilotMono/10020/Idle_2", "PilotMono/10020/Idle_3" });
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        // Both listeners are added here and removed together in RemoveNormalSkill. Any handler
        // added here needs a matching removal there.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, OnStartBounty);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.reOver, ReOver);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, OnStartBounty);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.reOver, ReOver);
    }

    private void OnStartBounty()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType==2)
        {
            Say(new string[]
                { "PilotMono/10020/Boss_1", "PilotMono/10020/Boss_2"});
        }
    }

    private void ReOver()
    {
        // Uses the same EnemyType 2 test as OnStartBounty but a different line set. It reads
        // currentWanted at the moment reOver fires, so that entry must still be set then.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
        {
            Say(new string[]
                { "PilotMono/10020/Re_1", "PilotMono/10020/Re_2"});
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure 5014 speaks.
        if (itemTreasure.treasureID==5014)
        {
            Say("PilotMono/10020/GetTreasure");
        }
    }
}
