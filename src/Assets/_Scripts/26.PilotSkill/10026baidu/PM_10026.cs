/*
 * Pilot dialogue for one treasure ID and a list of unit IDs, besides the greeting and idle lines.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10026 : PilotMono,
    IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10026/Init_1", "PilotMono/10026/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10026/Idle_1", "PilotMono/10026/Idle_2", "PilotMono/10026/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure 810 speaks.
        if (itemTreasure.treasureID==810)
        {
            Say("PilotMono/10026/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Nine unit IDs share this two-key set. Any other unit is silent.
        if (unitData.id==11004||unitData.id == 23001|| unitData.id == 23006 ||
            unitData.id == 23801|| unitData.id == 23802|| unitData.id == 23805 ||
            unitData.id == 23806|| unitData.id == 23807|| unitData.id == 21854)
        {
            Say(new string[]
                { "PilotMono/10026/GetUnit_1", "PilotMono/10026/GetUnit_2"});
        }
    }
}
