/*
 * At battle end, if the ship still has shield and the run is not in a boss-successive stage, adds
 * args[0] extra coins to the current wanted's rewards and records them in count.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 战斗结束有护盾时，额外获得#枚星币
/// </summary>
public class TS_ExtraCoinByShield : TreasureSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        if (shipData.currentShield > 0)
        {
            if (!Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
            {
                Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraCoinItem(args[0]);
                count.Value += args[0];
                Blink();
            }
        }
    }
}
