/*
 * Pilot dialogue for when the ship loses movement through the normal path and for certain treasure
 * pickups, besides the greeting and idle lines.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10006 : PilotMono,
    IAdd,
    ISubMove_Normal
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10006/Init_1", "PilotMono/10006/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10006/Idle_1", "PilotMono/10006/Idle_2", "PilotMono/10006/Idle_3" });
    }

    public void OnSubMove_Normal(ShipData shipData, int damage)
    {
        // Speaks on every call whatever shipData or damage hold; neither argument is read.
        Say(new string[] { "PilotMono/10006/LoseMove_1", "PilotMono/10006/LoseMove_2" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Six treasure IDs share GetTreasure_1 and return early. Treasure 5019 alone gets
        // GetTreasure_2, and every other ID is silent.
        if (itemTreasure.treasureID==1109|| itemTreasure.treasureID == 1703|| itemTreasure.treasureID == 1705||
            itemTreasure.treasureID==1707|| itemTreasure.treasureID == 1903|| itemTreasure.treasureID == 2011)
        {
            Say("PilotMono/10006/GetTreasure_1");
            return;
        }
        if (itemTreasure.treasureID==5019)
        {
            Say("PilotMono/10006/GetTreasure_2");
        }
    }
}
