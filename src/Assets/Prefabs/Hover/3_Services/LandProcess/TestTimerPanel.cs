/*
 * Watches the run's game time while shown and, when it reaches timeLimit, asks the player to
 * confirm a timeout that ends the run as a loss. Show arms the check and subscribes to the
 * process-over event; Hide unsubscribes, and Over disarms the check and hides the panel.
 */
using Lean.Localization;
using UnityEngine;

public class TestTimerPanel : BasePanel, IHideIgnore
{
    /// <summary>
    /// Starts true so FixedUpdate does nothing until Show clears it.
    /// </summary>
    private bool timeOver = true;
    /// <summary>
    /// Compared directly against processStatistics.gameTime, in the same units.
    /// </summary>
    public float timeLimit = 900;

    public void Init(float limit)
    {
        timeLimit = limit;
    }

    void FixedUpdate()
    {
        if (!show)
            return;
        if (timeOver)
            return;
        if (WantedManager.Instance().wantedProcess == null)
            return;
        if (WantedManager.Instance().wantedProcess.processStatistics.gameTime >= timeLimit)
        {
            //超时了
            TimeOut();
            // Set after TimeOut so the confirm dialog opens only once per Show.
            timeOver = true;
        }
    }

    public override void Show()
    {
        base.Show();
        timeOver = false;
        EventCenter.Instance().AddEventListener<WantedProcessStatus>(EventName.processOver, Over);
    }

    public override void Hide()
    {
        base.Hide();
        EventCenter.Instance().RemoveEventListener<WantedProcessStatus>(EventName.processOver, Over);
    }

    void Over(WantedProcessStatus wantedProcessStatus)
    {
        switch (wantedProcessStatus)
        {
            case WantedProcessStatus.Win:
                // A win bumps the launcher panel's currentC counter; the other outcomes only hide
                // the panel.
                UIManager.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel).currentC++;
                break;
            case WantedProcessStatus.During:
                break;
            case WantedProcessStatus.Lose:
                break;
        }

        timeOver = true;
        Hide();
    }


    private void TimeOut()
    {
        UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay,
            (panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("TestTimerPanel/TimeOutTitle"),
                    TimeOutOver);
            }); //失败 货物丢失
    }

    private void TimeOutOver()
    {
        // In battle, the timeout is handled as the player ship going down; otherwise the run ends
        // directly as a loss.
        if (BattleManager.Instance().inBattle) //如果是在战斗中  按船道了来进行 处理
        {
            BattleManager.Instance().ShipDownHandler(BattleManager.Instance().playerShip);
        }
        else
        {
            WantedManager.Instance().ProcessOver(WantedProcessStatus.Lose, false);
        }
    }
}
