/*
 * Pilot dialogue that comments on large single coin gains and on one bounty event ID. It has no
 * treasure hook.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10011 : PilotMono,
    IAddCoin, IEventBountyStart
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10011/Init_1", "PilotMono/10011/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10011/Idle_1", "PilotMono/10011/Idle_2", "PilotMono/10011/Idle_3" });
    }

    public void OnAddCoin(int addNum)
    {
        // Uses the size of this one gain, not a total. A gain of 8 speaks and 7 does not.
        if (addNum>=8)
        {
            Say(new string[]
                { "PilotMono/10011/GetCoin_1", "PilotMono/10011/GetCoin_2"});
        }
    }

    public void OnEventBountyStart(int id)
    {
        // Only bounty event ID 300 speaks.
        if (id==300)
        {
            Say(new string[]
                { "PilotMono/10011/TriggerSupport_1", "PilotMono/10011/TriggerSupport_2", "PilotMono/10011/TriggerSupport_3"});
        }
    }
}
