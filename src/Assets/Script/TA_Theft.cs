/*
 * On process init, turns off the default steal and removes treasure 3023 from the pool. Each shop
 * entry then sets talentSteal to 1, or to 2 when the talent's global value is 1.
 */
using UnityEngine;

public class TA_Theft : TalentSkill
, IProcessInited
, IEnterShop
{
    public void OnEnterShop()
    {
        if (GetTalentGlobalValue(talent.id) == 1)
        {
            Define.defineValue.talentSteal = 2;
        }
        else
        {
            Define.defineValue.talentSteal = 1;
        }
        Blink();
    }

    public void OnProcessInited()
    {
        //取消默认窃取
        Define.defineValue.talentSteal = 0;

        Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(Tool.Database.DataTreasureManager.Instance().GetDataByID(3023));
    }
}
