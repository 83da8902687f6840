/*
 * Records the id of each started event in the global event values under this talent's id string,
 * replacing any earlier entry. On process init, adds bounty event args[0].
 */
using UnityEngine;

public class TA_SignLastEvent : TalentSkill, IProcessInited, IEventStart
{
    public void OnEventStart(EventGroupItem eventGroupItem)
    {
        var eventId = eventGroupItem.id;
        var talentID = talent.id.ToString();
        // Checking the key first avoids the exception that Dictionary.Add throws on a duplicate
        // key.
        if (Define.defineValue.eventValuesGlobal.ContainsKey(talentID))
        {
            Define.defineValue.eventValuesGlobal[talentID] = eventId;
        }
        else
        {
            Define.defineValue.eventValuesGlobal.Add(talentID, eventId);
        }
    }

    public void OnProcessInited()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(args[0]);
    }
}
