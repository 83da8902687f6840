/*
 * While the treasure is active, counts finished battles. When the count reaches args[0], it adds
 * extra event item 1723 to the current wanted and disables the treasure.
 */
using MoonFramework;
using UnityEngine;

public class TS_TryUnit : TreasureSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        if (itemTreasure.activeStatus)
        {
            count.Value++;
            if (count.Value == args[0])
            {
                Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1723);
                itemTreasure.DisableTreasure();
            }
        }
    }
}
