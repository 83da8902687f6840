/*
 * Pilot dialogue that listens to both coreAddChange and coreRemoveChange through one handler. The
 * handler is registered in InitNormalSkill, removed in RemoveNormalSkill, and speaks when the
 * changed object is a PowerWeight. One treasure ID also has a line.
 */
using System.Runtime.Remoting.Messaging;
using DG.Tweening;
using Febucci.UI;
using QFramework;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PM_10025 : PilotMono,
    IAdd
{
    protected override void OnInitSay()
    {
        Say(new string[] { "PilotMono/10025/Init_1", "PilotMono/10025/Init_2" });
    }

    protected override void WaitNoInput()
    {
        Say(new string[] { "PilotMono/10025/Idle_1", "PilotMono/10025/Idle_2", "PilotMono/10025/Idle_3" });
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        // A single handler serves both the add and the remove event, so the line it plays cannot
        // tell which change happened.
        Singleton<EventCenter>.Instance().AddEventListener<object>(EventName.coreAddChange,OnChange);
        Singleton<EventCenter>.Instance().AddEventListener<object>(EventName.coreRemoveChange,OnChange);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<object>(EventName.coreAddChange, OnChange);
        Singleton<EventCenter>.Instance().RemoveEventListener<object>(EventName.coreRemoveChange, OnChange);
    }

    private void OnChange(object target)
    {
        // A type test on the object payload. A PowerWeight instance, including a subclass, speaks;
        // null or any other type is silent.
        if (target is PowerWeight)
        {
            Say("PilotMono/10025/ChangeCore");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only treasure 5015 speaks.
        if (itemTreasure.treasureID==5015)
        {
            Say("PilotMono/10025/GetTreasure");
        }
    }
}
