/// <summary>
/// 重投敌人
/// </summary>
public class OC_RerollEnemy : OptionContent
{
    /// <summary>
    /// The option is available only while the wanted panel exists and the current wanted's
    /// battleOver is Lose.
    /// </summary>
    public override bool Check()
    {
        if (UIManager.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel) == null)
        {
            return false;
        }
        else if (WantedManager.Instance().wantedProcess.currentWanted.battleOver == WantedProcessStatus.Lose)
        {
            return true;
        }
        return false;
    }

    public override void Do()
    {
        WantedManager.Instance().RerollWanted();
    }
}
