/*
 * Adds a notice to the end-of-vacation checks while bounty events are unfinished at the end of a
 * big phase before the last one. In the last big phase, it marks every bounty event unfinished
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TA_CallForHelp : TalentSkill,IProcessNewArea
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();

        Singleton<EventCenter>.Instance().AddEventListener<List<System.Func<string>>>(EventName.endVacationCheck, SignCheck);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener<List<System.Func<string>>>(EventName.endVacationCheck, SignCheck);
    }

    /// <summary>
    /// Each listener gets the shared list and appends EndCheck, which returns either a localization
    /// key or null.
    /// </summary>
    private void SignCheck(List<System.Func<string>> funcs)
    {
        funcs.Add(EndCheck);
    }

    private string EndCheck()
    {
        // Returns the notice key only when both phase checks pass and at least one bounty event is
        // unfinished; otherwise it returns null.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsBeforeLastBigPhases()&&
            Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsCurrentEndOfBigPhases())
        {
            foreach (var item in Singleton<WantedManager>.Instance().wantedProcess.bountyEvents)
            {
                if (!item.finished)
                {
                    return "CheckConfirm/CallForHelpNotice";
                }
            }
        }
        return null;
    }

    public void OnProcessNewArea()
    {
        // In any other area, bounty events are left untouched.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsLastBigPhases())
        {
            foreach (var item in Singleton<WantedManager>.Instance().wantedProcess.bountyEvents)
            {
                item.finished = false;
            }

            Blink();
        }
    }
}
