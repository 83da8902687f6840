/*
 * At battle end, sets the coins to UtilsClass.RandomRange(1, limit) and raises talentTrigger +
 * 50030 with the rolled value.
 */
using UnityEngine;
using Utils;

public class TA_RollCoin : TalentSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        // The limit is 51, or 78 when the talent's global value is 1.
        int limit = 51;
        if (GetTalentGlobalValue(dataTalent.ID) == 1)
        {
            limit = 78;
        }
        var random = UtilsClass.RandomRange(1, limit);
        Singleton<WantedManager>.Instance().wantedProcess.SetCoin(random);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50030, random);
    }
}
