/*
 * Pilot dialogue tied to one bounty target, certain treasures and certain units. A startBounty
 * listener is added in InitNormalSkill and removed in RemoveNormalSkill. When the event fires, it
 * checks the enemy ID of the current wanted entry. Treasure and unit lines come in through the
 * IAdd and IAddAUnit hooks.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10019 : PilotMono,
    IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10019/Init_1", "PilotMono/10019/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10019/Idle_1", "PilotMono/10019/Idle_2", "PilotMono/10019/Idle_3" });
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
        // Matches the single enemy ID 204 rather than an enemy type. currentWanted and its
        // enemyData must be set by the time startBounty fires.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.ID == 204)
        {
            Say("PilotMono/10019/BountyPanel");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Five treasure IDs share one line. Other IDs are silent.
        if (itemTreasure.treasureID==1102||itemTreasure.treasureID==1103||
            itemTreasure.treasureID==1104||itemTreasure.treasureID==1105||
            itemTreasure.treasureID==1108)
        {
            Say("PilotMono/10019/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Only units 23807 and 22003 speak.
        if (unitData.id==23807||unitData.id==22003)
        {
            Say("PilotMono/10019/GetUnit");
        }
    }
}
