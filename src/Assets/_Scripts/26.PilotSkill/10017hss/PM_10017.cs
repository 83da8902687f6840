/*
 * Pilot dialogue with one treasure line and an unconditional shop-entry line set, besides the
 * greeting and idle lines.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10017 : PilotMono,
    IAdd, IEnterShop
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10017/Init_1", "PilotMono/10017/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10017/Idle_1", "PilotMono/10017/Idle_2", "PilotMono/10017/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure 5021 speaks.
        if (itemTreasure.treasureID==5021)
        {
            Say("PilotMono/10017/GetTreasure");
        }
    }

    /// <summary>
    /// Every shop entry plays a line from this set.
    /// </summary>
    public void OnEnterShop()
    {
        Say(new string[]
            { "PilotMono/10017/EnterShop_1", "PilotMono/10017/EnterShop_2", "PilotMono/10017/EnterShop_3"});
    }
}
