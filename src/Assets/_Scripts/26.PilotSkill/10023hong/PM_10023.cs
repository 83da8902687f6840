/*
 * Pilot dialogue for a short list of treasure IDs and a short list of unit IDs, each list sharing
 * one line key, besides the greeting and idle lines.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10023 : PilotMono,
    IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10023/Init_1", "PilotMono/10023/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10023/Idle_1", "PilotMono/10023/Idle_2", "PilotMono/10023/Idle_3" });
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Three treasure IDs share one line. Other IDs are silent.
        if (itemTreasure.treasureID==2010||itemTreasure.treasureID==602||
            itemTreasure.treasureID==5022)
        {
            Say("PilotMono/10023/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Four unit IDs share one line. Any other unit is silent.
        if (unitData.id==22004||unitData.id==21802||unitData.id==11017||
            unitData.id==11011)
        {
            Say("PilotMono/10023/GetUnit");
        }
    }
}
