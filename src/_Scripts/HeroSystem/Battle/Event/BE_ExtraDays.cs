/*
 * At battle end, args[0] minus the final round is added as extra days when that difference is
 * positive. For example, args[0]=5 and round 3 gives 2 extra days.
 */
using UnityEngine;

public class BE_ExtraDays : BattleEventSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        var extra = args[0] - BattleManager.Instance().round;
        if (extra > 0)
        {
            WantedManager.Instance().wantedProcess.currentWanted.extraDays += extra;
        }
    }
}
