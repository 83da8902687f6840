/*
 * Speaks pilot lines at init, when idle, on the first-init wanted event at small phase 0 of big
 * phase 1 or later, and when a talent of Type 2 is added. Both listeners are registered in
 * InitNormalSkill and must be removed in RemoveNormalSkill with the same delegates.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;

public class PM_10042 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10042/Init_1", "PilotMono/10042/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10042/Idle_1", "PilotMono/10042/Idle_2", "PilotMono/10042/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.AddTalent, AddTalent);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.AddTalent, AddTalent);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
    }
    void WantedInit()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase >= 1 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10042/ProcessChange_1", "PilotMono/10042/ProcessChange_2");
        }
    }
    void AddTalent(int talentID)
    {
        // Looks up the talent ID from the event in DataTalentManager, and only its Type field
        // decides; every other type stays silent.
        if (DataTalentManager.Instance().GetDataByID(talentID).Type == 2)
        {
            Say("PilotMono/10042/GetTalent_1", "PilotMono/10042/GetTalent_2");
        }
    }
}
