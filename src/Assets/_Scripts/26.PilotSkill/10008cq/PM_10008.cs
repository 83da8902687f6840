/*
 * Pilot dialogue for one treasure ID and for units whose looked-up data has rarity 2, besides the
 * greeting and idle lines.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10008 : PilotMono,
    IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10008/Init_1", "PilotMono/10008/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10008/Idle_1", "PilotMono/10008/Idle_2", "PilotMono/10008/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID==5005)
        {
            Say("PilotMono/10008/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Checks rarity from GetData() rather than the unit ID, so any unit whose data has Rare 2
        // speaks. Rare 0, 1 or any other value stays silent.
        if (unitData.GetData().Rare==2)
        {
            Say(new string[]
                { "PilotMono/10008/GetUnit_1", "PilotMono/10008/GetUnit_2", "PilotMono/10008/GetUnit_3"});
        }
    }
}
