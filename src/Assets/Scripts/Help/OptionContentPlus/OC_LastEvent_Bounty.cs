/*
 * Finds the event remembered by the pilot's TA_SignLastEvent talent and shows its name in index 0.
 * On Do it finishes the bounty and sets the option's jump target to that event. Check fails when
 * no event was found.
 */
using UnityEngine;
using Tool.Database;

public class OC_LastEvent_Bounty : OptionContent
{
    int newJumpID = -1;
    public override void OnOptionInit(ref string des)
    {
        int eventID = -1;
        // Reset on each init so a stale target from an earlier call cannot pass Check.
        newJumpID = -1;
        // The talent's own data ID is used as the global key under which the event ID is stored;
        // only the first matching talent is used.
        foreach (var talent in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            if (talent is TA_SignLastEvent)
            {
                eventID = talent.dataTalent.ID;
                break;
            }
        }
        if (eventID == -1)
        {
            // The index placeholder is blanked so no raw marker is shown when there is nothing to
            // jump to.
            ReplayceIndex(0, ref des, "");
            return; 
        }

        newJumpID = GetDicValueGlobal(eventID);
        if (newJumpID == -1)
        {
            ReplayceIndex(0, ref des, "");
            return;
        }
        Tool.Database.DataEncounterEvents preData = DataEncounterEventsManager.Instance().GetDataByID(newJumpID);
        ReplayceIndex(0, ref des, "<" + Lean.Localization.LeanLocalization.GetTranslationText(preData.Name) + ">");

    }

    public override bool Check()
    {
        if (newJumpID != -1)
        {
            return true;
        }
        return false;
    }
    public override void Do()
    {
        if (newJumpID == -1)
        {
            return;
        }
        SetBountyFinished();
        // The jump ID is set after SetBountyFinished, replacing any jump the option already had.
        option.jumpID = newJumpID;
    }


}
