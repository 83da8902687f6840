/*
 * Pilot dialogue for shop entry, coin gains and one treasure. A rising coin threshold, count,
 * keeps the coin line from repeating on each gain. count is set to 50 after base Init, and
 * OnAddCoin checks the run's starCoin total against it.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10004 : PilotMono,
    IEnterShop, IAddCoin,
    IAdd
{
    public override void Init(PlayerPilotData playerPilotData, ShipData shipData)
    {
        base.Init(playerPilotData, shipData);
        // Set after base.Init, so this is the value in place when the first coins arrive. It is
        // the first starCoin total that plays the coin line.
        count = 50;
    }
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10004/Init_1", "PilotMono/10004/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10004/Idle_1", "PilotMono/10004/Idle_2", "PilotMono/10004/Idle_3" });
    }

    public void OnEnterShop()
    {
        Say(new string[] { "PilotMono/10004/EnterShop_1", "PilotMono/10004/EnterShop_2", "PilotMono/10004/EnterShop_3" });
    }

    public void OnAddCoin(int addNum)
    {
        // Tests the running starCoin total, not addNum. With count at 50, a total of 55 plays the
        // line and moves the threshold to 70. A single gain that jumps past several steps still
        // raises the threshold by only 20.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin >= count)
        {
            count+=20;
            Say("PilotMono/10004/GetCoin");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 5002)
        {
            Say("PilotMono/10004/GetTreasure");
        }
    }
}
