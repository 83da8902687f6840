/*
 * Pilot dialogue for any treasure or unit whose Genera collection contains 9. It uses the LINQ
 * Contains from System.Linq to test membership.
 */
using System;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10024 : PilotMono,
    IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10024/Init_1", "PilotMono/10024/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10024/Idle_1", "PilotMono/10024/Idle_2", "PilotMono/10024/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Matches by Genera membership rather than by ID, so any treasure that lists 9 among its
        // Genera speaks.
        if (itemTreasure.dataTreasure.Genera.Contains(9))
        {
            Say("PilotMono/10024/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Reads Genera from the unit's GetData() result and applies the same test as for
        // treasures.
        if (unitData.GetData().Genera.Contains(9))
        {
            Say("PilotMono/10024/GetUnit");
        }
    }
}
