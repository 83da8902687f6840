/*
 * Pilot dialogue that comments on exchange gains through the EventCenter exchangeAdd_normal event,
 * and on specific treasures and units through the IAdd and IAddAUnit hooks. The listener, with a
 * <ShipData, int> payload, is registered in InitNormalSkill and removed in RemoveNormalSkill.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10021 : PilotMono,
    IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10021/Init_1", "PilotMono/10021/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10021/Idle_1", "PilotMono/10021/Idle_2", "PilotMono/10021/Idle_3" });
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.exchangeAdd_normal,OnAddExchange);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.exchangeAdd_normal, OnAddExchange);
    }

    private void OnAddExchange(ShipData shipData, int add)
    {
        // Speaks on every exchangeAdd_normal event. Neither the ship nor the amount is checked, so
        // an add of 0 still plays the line.
        Say("PilotMono/10021/GetExchange");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure 5001 speaks.
        if (itemTreasure.treasureID==5001)
        {
            Say("PilotMono/10021/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Three unit IDs share one line. Other units are silent.
        if (unitData.id == 21841||unitData.id == 21021||unitData.id == 21020)
        {
            Say("PilotMono/10021/GetUnit");
        }
    }
}
