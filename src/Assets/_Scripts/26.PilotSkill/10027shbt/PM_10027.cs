/*
 * Pilot dialogue for a list of treasure IDs and an unconditional shop-entry line set, besides the
 * greeting and idle lines.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10027 : PilotMono,
    IAdd, IEnterShop
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10027/Init_1", "PilotMono/10027/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10027/Idle_1", "PilotMono/10027/Idle_2", "PilotMono/10027/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Five treasure IDs share one line. ID 914 is also in PM_10010's treasure list.
        if (itemTreasure.treasureID==3023||itemTreasure.treasureID==3026||
            itemTreasure.treasureID==3034||itemTreasure.treasureID==3018||
            itemTreasure.treasureID==914)
        {
            Say("PilotMono/10027/GetTreasure");
        }
    }

    public void OnEnterShop()
    {
        // Every shop entry plays a line from this set.
        Say(new string[]
            { "PilotMono/10027/EnterShop_1", "PilotMono/10027/EnterShop_2", "PilotMono/10027/EnterShop_3"});
    }
}
