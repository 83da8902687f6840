/*
 * Pilot 10000 picks its lines from game progress instead of giving a fixed opening line. It
 * listens for the first wanted setup and for bounty start, and reads the big and small phase from
 * WantedManager to choose a line. It also speaks when idle while the new-player tutorial is on
 * screen, and on the first shop visit. The two listeners added in Init are removed in
 * RemoveListener with the same handlers, after the base class removes its own.
 */
using Lean.Localization;

public class PM_10000 : PilotMono,IEnterShop
{
    public override void Init(PlayerPilotData playerPilotData, ShipData shipData)
    {
        base.Init(playerPilotData, shipData);

        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
    }

    protected override void OnInitSay()
    {
    }

    /// <summary>
    /// Idle lines play only while the banner panel exists and its tutorial object is active in the
    /// hierarchy; otherwise the idle tick passes in silence.
    /// </summary>
    protected override void WaitNoInput()
    {
        BannerPanel bannerPanel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);

        if (bannerPanel != null && bannerPanel.tutorialForNew.gameObject.activeInHierarchy)
        {
            Say("PilotMono/10000/Idle_1", "PilotMono/10000/Idle_2", "PilotMono/10000/Idle_3");
        }
    }

    void WantedInit()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            var saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
            // At phase 0/0, a save with zero total level and zero experience gets Init_1. Any
            // level or experience gives Init_2.
            if (saveData.totalLV == 0 && saveData.exp == 0)
            {
                Say("PilotMono/10000/Init_1");
            }
            else
            {
                Say("PilotMono/10000/Init_2");
            }
        }
        else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 1 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10000/EnterSecendSpace");
        }
        else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 2 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 3)
        {
            Say("PilotMono/10000/BattleFinialBoss");
        }
    }

    public void BountyTutorialOver()
    {
        // Speaks only when the current bounty's enemy ID is 303.
        if(Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.ID == 303)
        {
            Say("PilotMono/10000/BattleBoss");
        }
    }

    void StartBounty()
    {
        // Only the phase pairs 0/0 and 1/3 have lines here; any other pair says nothing.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10000/FirstWin");
        }
        else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 1 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 3)
        {
            Say("PilotMono/10000/WinSecBoss");
        }
    }

    public void OnEnterShop()
    {
        // count, inherited from PilotMono, works here as a once-only flag that goes from 0 to 1.
        // It is set even when SayBase drops the line because of the cooldown lock or the setting,
        // so that line is never retried.
        if (count == 0)
        {
            count = 1;
            Say("PilotMono/10000/FirstEnterShop");
        }
    }
}
