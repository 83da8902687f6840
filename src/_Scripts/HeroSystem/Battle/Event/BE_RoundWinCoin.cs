/*
 * This rewards ending the battle before round args[0]. Reaching that round's player turn init sets
 * num to 1 and fails the event. At battle end, an unfailed event adds coin item args[1] to the
 * current wanted entry.
 */
using UnityEngine;

public class BE_RoundWinCoin : BattleEventSkill, IBattleEnd, IPlayerTurnInit
{
    public void OnBattleEnd()
    {
        if (num.Value == 1)
        {
            return;
        }

        if (WantedManager.Instance().wantedProcess != null &&
            WantedManager.Instance().wantedProcess.currentWanted != null)
        {
            WantedManager.Instance().wantedProcess.currentWanted.AddExtraCoinItem(args[1]);
        }
    }

    public void OnPlayerTurnInit()
    {
        if (BattleManager.Instance().round >= args[0])
        {
            num.Value = 1;
            SetFail();
        }
    }
}
