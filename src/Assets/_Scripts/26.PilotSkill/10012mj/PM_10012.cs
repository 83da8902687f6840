/*
 * Pilot dialogue for treasures marked with a talent restriction and for coin gains of 10 or more.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10012 : PilotMono,
    IAdd, IAddCoin
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10012/Init_1", "PilotMono/10012/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10012/Idle_1", "PilotMono/10012/Idle_2", "PilotMono/10012/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Any treasure whose OnlyTalent is nonzero speaks, whatever its ID.
        if (itemTreasure.dataTreasure.OnlyTalent!=0)
        {
            Say("PilotMono/10012/GetTreasure");
        }
    }

    public void OnAddCoin(int addNum)
    {
        // The threshold applies to a single gain. A gain of 10 speaks and 9 does not.
        if (addNum>=10)
        {
            Say("PilotMono/10012/AddCoin");
        }
    }
}
