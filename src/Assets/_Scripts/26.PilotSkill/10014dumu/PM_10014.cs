/*
 * Pilot dialogue that speaks on every treasure pickup, choosing the line set by rarity, and on
 * every shop entry.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10014 : PilotMono,
    IAdd, IEnterShop
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10014/Init_1", "PilotMono/10014/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10014/Idle_1", "PilotMono/10014/Idle_2", "PilotMono/10014/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Rare 0 or 1 uses the first set of three keys and returns. Any other rarity, such as 2,
        // falls through to the second set, so no pickup is silent.
        if (itemTreasure.dataTreasure.Rare == 0 || itemTreasure.dataTreasure.Rare == 1)
        {
            Say(new string[]
                { "PilotMono/10014/GetTreasure_1", "PilotMono/10014/GetTreasure_2", "PilotMono/10014/GetTreasure_3"});
            return;
        }

        Say(new string[]
            { "PilotMono/10014/GetTreasure_4", "PilotMono/10014/GetTreasure_5"});
    }

    /// <summary>
    /// Speaks on each shop entry with no condition.
    /// </summary>
    public void OnEnterShop()
    {
        Say(new string[]
            { "PilotMono/10014/EnterShop_1", "PilotMono/10014/EnterShop_2"});
    }
}
