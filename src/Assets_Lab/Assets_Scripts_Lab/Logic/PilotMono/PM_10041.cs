/*
 * Speaks pilot lines at init and when idle. On the first-init wanted event it speaks at small
 * phase 0 of big phase 1 or later. It also speaks when an added unit's formatted description
 * contains one of five keyword keys.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10041 : PilotMono, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10041/Init_1", "PilotMono/10041/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10041/Idle_1", "PilotMono/10041/Idle_2", "PilotMono/10041/Idle_3");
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
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase >= 1 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10041/ProcessChange_1", "PilotMono/10041/ProcessChange_2");
        }
    }
    public void OnAddAUnit(UnitData unitData)
    {
        // Formats the unit's data into description text and checks it against the Near, Back,
        // Front, Up and Down keyword keys. A unit with none of them returns silently.
        if (!KeyWord.CheckKeyword(UnitData.FormatDescription(unitData.GetData()), "KeyWord/Near", "KeyWord/Back", "KeyWord/Front", "KeyWord/Up", "KeyWord/Down"))
        {
            return;
        }
        Say("PilotMono/10041/GetUnit_1", "PilotMono/10041/GetUnit_2");
    }
}
