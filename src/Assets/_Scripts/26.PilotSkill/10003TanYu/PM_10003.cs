/*
 * Makes this pilot speak localized lines. Greeting and idle lines come from the PilotMono
 * overrides. Treasure pickups and the start and end of a vacation come in through the IAdd,
 * IVacationStart and IVacationEnd callbacks. Each path passes one line key, or a set of keys, to
 * Say.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10003 : PilotMono,
    IAdd,
    IVacationEnd, IVacationStart
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10003/Init_1", "PilotMono/10003/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10003/Idle_1", "PilotMono/10003/Idle_2", "PilotMono/10003/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Treasures 3031, 3032 and 3033 share one line and return early. Treasure 3030 gets a
        // different line, and any other ID says nothing.
        if (itemTreasure.treasureID==3031||itemTreasure.treasureID==3032||itemTreasure.treasureID==3033)
        {
            Say("PilotMono/10003/GetTreasure_1");
            return;
        }
        if (itemTreasure.treasureID == 3030)
        {
            Say("PilotMono/10003/GetTreasure_2");
        }
    }

    public void OnVacationEnd()
    {
        // Speaks only if currentDays is 2 or more when the vacation ends. A value of 1 stays
        // silent and 2 speaks.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays >= 2)
        {
            Say("PilotMono/10003/DaysSave");
        }
    }

   

    public void OnVacationStart()
    {
        Say("PilotMono/10003/VacationStart");
    }
}
