/// <summary>
/// A num.Value of 1 marks failure, which is set by a win (result above 0) at or before round
/// args[0]. With args[0]=3, a win in round 2 fails the event, while reaching round 4's turn init
/// unfailed shows success. At battle end, an unfailed event adds extra event item args[1] to the
/// current wanted entry.
/// </summary>
public class BE_RoundNotWinUpgrade : BattleEventSkill, IBattleEnd, IWinListener, IPlayerTurnInit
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
            WantedManager.Instance().wantedProcess.currentWanted.AddExtraEventItem(args[1]);
            Blink();
        }
    }

    public void OnPlayerTurnInit()
    {
        if (BattleManager.Instance().round > args[0] && num.Value != 1)
        {
            SetSucc();
        }
    }

    public void OnWinListener(BattleResultInfo battleResultInfo)
    {
        if (battleResultInfo.result <= 0)
        {
            return;
        }
        
        if (BattleManager.Instance().round <= args[0])
        {
            num.Value = 1;
            SetFail();
        }
    }
}
