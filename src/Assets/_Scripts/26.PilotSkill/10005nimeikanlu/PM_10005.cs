/*
 * Pilot dialogue keyed to unit and treasure changes. Specific unit IDs, on gain or on removal, and
 * two treasure IDs each map to a line key passed to Say, alongside the usual greeting and idle
 * sets.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10005 : PilotMono,
    IAdd,
    IAddAUnit, IRemoveAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10005/Init_1", "PilotMono/10005/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10005/Idle_1", "PilotMono/10005/Idle_2", "PilotMono/10005/Idle_3" });
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Units 12004 and 11820 use the same line key as treasure 1003 in OnAdd.
        if (unitData.id==12004||unitData.id==11820)
        {
            Say("PilotMono/10005/GetUnitOrTreasure");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Treasure 1003 returns early after its line, so only one treasure line plays per call.
        // Treasure 5018 has its own line, and other IDs say nothing.
        if (itemTreasure.treasureID == 1003)
        {
            Say("PilotMono/10005/GetUnitOrTreasure");
            return;
        }
        if (itemTreasure.treasureID == 5018)
        {
            Say("PilotMono/10005/GetTreasure");
        }
    }

    public void OnRemoveAUnit(UnitData unitData)
    {
        // Only removing unit 80803 speaks. Any other removal is silent.
        if (unitData.id == 80803)
        {
            Say("PilotMono/10005/RemoveUnit");
        }
    }
}
