/*
 * Speaks pilot lines at init, when idle, and when the first-init wanted event fires. That handler
 * checks the current wanted enemy and the phase counters separately, so a boss at the opening of a
 * new big phase triggers both line sets in one call.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10039 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10039/Init_1", "PilotMono/10039/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10039/Idle_1", "PilotMono/10039/Idle_2", "PilotMono/10039/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
    }
    void WantedInit()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
        {
            Say("PilotMono/10039/BossWanted_1", "PilotMono/10039/BossWanted_2");
        }
        // True at small phase 0 of big phase 1 or later. For example, big 2 with small 0 speaks,
        // while big 0 with small 0, or big 1 with small 1, does not.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase >= 1 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10039/ProcessChange_1", "PilotMono/10039/ProcessChange_2");
        }
    }
}
