/*
 * When the process initializes, finds the first other pilot talent of Type 1 and creates a fresh
 * skill for it. It runs that skill's process-init hook, then removes itself from the pilot's
 * talents.
 */
using System.Collections.Generic;
using UnityEngine;

public class TA_CopyOther : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        TalentSkill target = null;
        int id = -1;
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            // Comparing against this skill's own DataTalent means it never picks itself.
            if (item.dataTalent.Type == 1 && item.dataTalent != this.dataTalent)
            {
                target = item;
                id = item.dataTalent.ID;
                break;
            }
        }
        // With no other Type 1 talent, this skill stays in place.
        if (target == null) return;
        // CreateSkill appends at the end of both lists, so the index of this skill found below is
        // unchanged.
        TalentSkill newSkill = CreateSkill(Singleton<ShipDatasManager>.Instance().currentPilotData.talents, Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills, id);
        // A null result from CreateSkill fails this test, so no hook runs.
        if (newSkill is IProcessInited)
        {
            (newSkill as IProcessInited).OnProcessInited();
        }

        //判定到这里要去掉自己
        int removeIndex = Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills.IndexOf(this);
        // Remove detaches listeners before the entries are dropped. The same index is then removed
        // from talentSkills and talents, which relies on the two lists sharing positions.
        Remove();
        Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills.RemoveAt(removeIndex);
        Singleton<ShipDatasManager>.Instance().currentPilotData.talents.RemoveAt(removeIndex);
    }

    private TalentSkill CreateSkill(List<Talent> talents, List<TalentSkill> talentSkills, int id)
    {
        Tool.Database.DataTalent tempData = Tool.Database.DataTalentManager.Instance().GetDataByID(id);
        // The type is looked up by name from the talent's SkillPath; an unknown type logs an error
        // and returns null without touching the lists.
        var type = System.Type.GetType(FilePath.GetNameWithPath(tempData.SkillPath));
        if (type == null)
        {
            DebugLog.LogError(FilePath.GetNameWithPath(tempData.SkillPath) + " Path is Invalid");
            return null;
        }
        TalentSkill tempSkill = System.Activator.CreateInstance(type) as TalentSkill;

        // The Talent and its skill are appended together, which keeps the two lists aligned.
        Talent talent = new Talent(id);
        talents.Add(talent);
        tempSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, talent, tempData);

        talentSkills.Add(tempSkill);
        return tempSkill;
    }


}
