/*
 * Speaks pilot lines at init, when idle, on treasure 2201, on unit 11015 or 25003, and whenever a
 * core is added or removed. Both core events share one handler, so additions and removals give the
 * same line. That pair of listeners is added in InitNormalSkill and removed in RemoveNormalSkill.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10035 : PilotMono, IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10035/Init_1", "PilotMono/10035/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10035/Idle_1", "PilotMono/10035/Idle_2", "PilotMono/10035/Idle_3");
    }
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 2201)
        {
            Say("PilotMono/10035/GetTreasure");
        }
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<object>(EventName.coreAddChange, OnChange);
        Singleton<EventCenter>.Instance().AddEventListener<object>(EventName.coreRemoveChange, OnChange);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<object>(EventName.coreAddChange, OnChange);
        Singleton<EventCenter>.Instance().RemoveEventListener<object>(EventName.coreRemoveChange, OnChange);
    }
    /// <summary>
    /// The target argument is unused; only the fact that a change happened matters.
    /// </summary>
    void OnChange(object target)
    {
        Say("PilotMono/10035/CoreChange");
    }
    public void OnAddAUnit(UnitData unitData)
    {
        // Either ID gives the same line; every other unit stays silent.
        if (unitData.id == 11015|| unitData.id == 25003)
        {
            Say("PilotMono/10035/GetUnit");
        }
    }
}
