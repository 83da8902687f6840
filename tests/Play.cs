using System;
using System.IO;
using Xunit;

// The steps on the game's own path that tests of several jobs take to get where they test, each as the game does it.
public static class Play
{
    // Of the three pilots a new profile draws from, the one whose talent leaves coins and days alone.
    public const int PlainPilot = 10002;

    // A persistent-data folder of its own.
    public static string NewDataPath() => Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName(), GameHost.ProductFolder);

    // The game started once per body, in turn, each in a fresh copy of the game (Isolated.Run) on one new data folder:
    // what one start leaves on disk, the next finds.
    public static void Starts(params Action<string>[] bodies)
    {
        string dataPath = NewDataPath();
        foreach (Action<string> body in bodies)
        {
            Isolated.Run(body, dataPath);
        }
    }

    // The boot to the title screen, and a profile made in slot 0 with New Game.
    public static SaveData NewProfile(Session s)
    {
        // Six seconds for the boot to reach the title screen.
        s.Do("wait 6", "click \"New Game\"", "click Slot0", "wait 1");
        return Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
    }

    // Every tutorial of the profile over, as LauncherPanel.PlayerGroundStart marks them.
    public static void EndTutorials(SaveData data)
    {
        foreach (Tutorial tutorial in data.tutorials)
        {
            tutorial.isOver = true;
        }
    }

    // From the title with a profile: Continue to the ship selection, through the pages of unlocks it shows first, and
    // the ship of ShipButton<ship>.
    public static void ChooseShip(Session s, int ship = 0)
    {
        OpenShipSelection(s);
        s.Do("click ShipButton" + ship, "wait 1");
    }

    public static void OpenShipSelection(Session s)
    {
        s.Do("click Continue", "wait 2");
        // An empty answer means an Unlock page was there and was clicked. Up to ten pages are
        // clicked, a second apart, then Confirm.
        for (int i = 0; i < 10 && s.Do("click Unlock").Trim().Length == 0; i++)
        {
            s.Do("wait 1");
        }
        s.Do("click Confirm");
    }

    // On the ship selection: the pilot with the given ID (0: the first one shown; a lone stored pilot is chosen with the
    // ship and shows no select button), Start, and the warp into the run.
    public static void Start(Session s, int pilot = 0)
    {
        // The panel index is the pilot's place among the ship's stored pilots; ID 0 takes panel 0.
        int panel = pilot == 0 ? 0 : Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.FindIndex(p => p.ID == pilot);
        // Ten seconds for the warp into the run.
        s.Do("click PilotPanel" + panel + "/PilotSelect", "wait 1", "click Start", "wait 10");
    }

    // A new profile and a run with ship 7 and the pilot with the given ID (0: the first one shown), up to the bounty
    // board. Tutorials: none named, all are over as PlayerGroundStart marks them; named, only those, ended as a tutorial
    // clicked away ends (Tutorial.SetOver).
    public static void StartRun(Session s, int pilot = 0, params string[] tutorialsOver)
    {
        SaveData data = NewProfile(s);
        // With no tutorials named, every tutorial is ended, which is different from none.
        if (tutorialsOver.Length == 0)
        {
            EndTutorials(data);
        }
        foreach (string tutorial in tutorialsOver)
        {
            Singleton<TutorialManager>.Instance().GetTutorial(tutorial).SetOver();
        }
        ChooseShip(s);
        Start(s, pilot);
    }

    // A profile at the given level with every tutorial over, ship 7 holding one stored pilot roll, and a run with that
    // pilot up to the bounty board.
    public static void StartRun(Session s, Pilot pilot, int level = 0)
    {
        SaveData data = NewProfile(s);
        // Level 3, for example, is 3 × expLimit experience.
        data.AddExp(Define.expLimit * level);
        EndTutorials(data);
        // The roll is added to the save before the ship selection reads it.
        data.GetSaveDataShip(7).pilots.Add(pilot);
        ChooseShip(s);
        Start(s);
    }

    // The run moved on to the sector's target of the given index (2: the elite, 3: the boss): the phase counted on as
    // WantedManager.SearchWanted counts it, and that target drawn (WantedManager.SetWanted).
    public static WantedProcess SkipTo(int target)
    {
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        for (int i = 0; i < target; i++)
        {
            // Counted on once per step, so the target's own phase is current when SetWanted draws
            // it.
            process.wantedPhases.AddCurrentPhase();
        }
        Singleton<WantedManager>.Instance().SetWanted();
        return process;
    }

    // The game started again on a saved run: the title's Continue back into it.
    public static void ContinueRun(Session s)
    {
        s.Do("wait 6", "click Continue", "wait 3");
    }

    // Plays encounter event ID (opened as the game opens one) through the given option.
    public static void Event(Session s, int id, int option)
    {
        EncounterEvent.Event(id);
        s.Do("wait 1", "click Option" + option, "wait 1");
    }

    // Attack from the bounty board, confirmed where the game asks first (a pilot may bring a unit that waits in the
    // hold while cells are empty), as a player who means to attack does.
    public static void Attack(Session s)
    {
        // Confirm is clicked whether or not the game asked first.
        s.Do("click EnterBattle", "wait 1", "click CheckConfirmPanel/Confirm");
    }

    // Attack from the bounty board and wait for the player's first turn.
    public static BattleManager EnterBattle(Session s)
    {
        BattleManager battle = Singleton<BattleManager>.Instance();
        Attack(s);
        // The battle can be running before the player's turn comes.
        WaitUntil(s, () => battle.inBattle && battle.turnStatus == TurnStatus.PlayerTurn);
        return battle;
    }

    // Attack from the bounty board and, eight seconds into the fight, one ship down as a last hit downs it: the enemy's
    // (won) or the player's.
    public static void EndFight(Session s, bool won)
    {
        Attack(s);
        // One second inside Attack plus seven here makes eight.
        s.Do("wait 7");
        BattleManager battle = Singleton<BattleManager>.Instance();
        battle.ShipDownHandler(won ? battle.enemyShip : battle.playerShip);
    }

    // What a won fight leaves (WantedPanel's EnterTheBattle, then WantedManager.BattleEndCallback): the board hidden, the
    // target out of the pool and beaten, the run saved, the inventory shown and the rewards offered.
    public static void WinBattle(Session s)
    {
        WantedManager manager = Singleton<WantedManager>.Instance();
        UIManager ui = Singleton<UIManager>.Instance();
        Wanted wanted = manager.wantedProcess.currentWanted;
        ui.GetPanel<WantedPanel>(FilePath.wantedPanel).Hide();
        manager.wantedProcess.enemyPool.Remove(wanted.enemyData.ID);
        ui.HidePanelNoDestroy(FilePath.inventoryPanel);
        ShipRefitController.DestroyShipRefit();
        wanted.battleOver = WantedProcessStatus.Win;
        ui.GetPanel<BannerPanel>(FilePath.bannerPanel).SetCurrentPhaseDefeat();
        // The run is saved before the inventory and rewards are shown, in the order the callback
        // follows.
        Singleton<SaveManager>.Instance().Save();
        ui.ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);
        manager.ShowRewardPanel((EnemyType)wanted.enemyData.EnemyType);
        s.Do("wait 1");
    }

    // Half-second waits until done, for at most 30 s.
    public static void WaitUntil(Session s, Func<bool> done)
    {
        // 60 waits × 0.5 s = 30 s; on a timeout the assertion carries the session log.
        for (int i = 0; i < 60 && !done(); i++)
        {
            s.Do("wait 0.5");
        }
        Assert.True(done(), s.Log);
    }
}
