/*
 * Pilot dialogue for two treasure IDs and for getting a unit whose ID already appears more than
 * once in the inventory, besides the greeting and idle lines.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10022 : PilotMono,
    IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10022/Init_1", "PilotMono/10022/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10022/Idle_1", "PilotMono/10022/Idle_2", "PilotMono/10022/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Treasures 5024 and 2007 share one line.
        if (itemTreasure.treasureID==5024||itemTreasure.treasureID==2007)
        {
            Say("PilotMono/10022/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Counts the entries in ItemManager.itemUnits whose unit ID matches the new unit's ID. For
        // example, two matching entries give a count of 2 and speak, while one matching entry
        // gives 1 and stays silent.
        int count = 0;
        foreach (var itemUnit in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (itemUnit.unitData.id==unitData.id)
            {
                count++;
            }
        }

        if (count>=2)
        {
            Say(new string[]
                { "PilotMono/10022/GetUnit_1", "PilotMono/10022/GetUnit_2"});
        }
    }
}
