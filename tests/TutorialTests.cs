using System.Collections.Generic;
using System.Linq;
using Xunit;

// The tutorials of a profile's first runs: TutorialManager.SignIn shows each one not over on its event, a click closes
// it and marks it over in the profile, and a tutorial that is over never shows again.
public class TutorialTests
{
    /// <summary>
    /// Index [0] and [1] pick the ship's two cannons.
    /// </summary>
    private const string Cannon = "11001/Name/UnitCanvas/UnitButton";

    // A fresh profile's first run: Tutorial_Wanted before the board, Tutorial_Battle_01 through the first fight (fixed
    // energy, the end-turn button held back until all is loaded, round 2's purple loaded into the support unit 11801,
    // which loads the cannon next to it), Tutorial_Battle_02 in its third round, Tutorial_Unit with the first unit won,
    // Tutorial_Vacation on the map. Each one clicked away or done is over and saved: it shows neither
    // later in the run nor after a restart.
    [Fact]
    public void FirstRunShowsItsTutorialsOnce() => Play.Starts(FirstRun, Restart);

    private static void FirstRun(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.NewProfile(s);
        Play.ChooseShip(s);
        Play.Start(s);
        string screen = s.Do("screen");
        // Tutorial_Wanted covers the board until TutorialStart is clicked.
        Assert.Contains("TutorialStart (button)", screen);
        Assert.DoesNotContain("[WantedPanel]", screen);
        Assert.Contains("[WantedPanel]", s.Do("click TutorialStart", "wait 2", "screen"));

        // The end-turn button is absent until the fight has loaded.
        Assert.DoesNotContain("EndTurnButton", s.Do("click EnterBattle", "wait 12", "screen BattlePanel(Clone)"));
        // These drags match the tutorial's fixed energy; other amounts would not fit.
        s.Do("drag 4White " + Cannon + "[0]", "drag 3White " + Cannon + "[1]", "drag 2White " + Cannon + "[0]", "drag 2White " + Cannon + "[1]", "wait 1");
        Assert.Contains("Des \"This is the battle grid.", s.Do("screen Tutorial_Battle_01(Clone)"));
        Assert.Contains("Des \"New energy arrives", s.Do("click TutorialOK", "click EndTurnButton", "wait 8", "screen Tutorial_Battle_01(Clone)"));
        s.Do("click TutorialOK", "click Card", "drag 2Purple 11801/Name/UnitCanvas/UnitButton");
        ShipUnitController[] units = Singleton<BattleManager>.Instance().playerShip.shipUnitControllers.ToArray();
        // The support unit holds only the 2 purple that was dragged into it.
        Assert.Equal((2, PowerColor.Purple), Loads(units.Single(unit => unit.unitData.id == 11801)).Single());
        // The cannon next to the support unit receives 1 purple from it.
        Assert.Contains((1, PowerColor.Purple), units.Where(unit => unit.unitData.id == 11001).SelectMany(Loads));
        s.Do("drag 3White " + Cannon + "[0]", "drag 3White " + Cannon + "[1]", "wait 1", "click EndTurnButton", "wait 10");
        Assert.Contains("Des \"This is your move count.", s.Do("screen Tutorial_Battle_02(Clone)"));
        s.Do("click TutorialOK", "click TutorialOK", "click TutorialOK", "drag 3White " + Cannon + "[0]", "drag 2Blue " + Cannon + "[0]", "drag 2Blue " + Cannon + "[1]", "wait 1", "click EndTurnButton", "wait 10");
        s.Do("drag 5White " + Cannon + "[0]", "drag 4White " + Cannon + "[1]", "drag 3Purple " + Cannon + "[1]", "wait 1", "click EndTurnButton", "wait 10");
        // After these rounds the first fight is over, and so are the three tutorials.
        Assert.True(Over(FilePath.tutorial_Wanted) && Over(FilePath.tutorial_Battle_01) && Over(FilePath.tutorial_Battle_02));
        // Once clicked away, the panel is gone, not just hidden.
        Assert.Null(Singleton<UIManager>.Instance().GetPanel<Tutorial_Battle_01>(FilePath.tutorial_Battle_01));

        Assert.Contains("Des \"You got a new unit.", s.Do("click BountyCell(Clone)[1]", "wait 1", "click UnitCell(Clone)/Image", "wait 1", "screen Tutorial_Unit(Clone)"));
        // The first unit won is drawn at random; Type 1 goes to a cannon slot, anything else to a
        // support cell.
        bool cannon = Singleton<ItemManager>.Instance().itemUnits.Single().unitData.GetData().Type == 1;
        s.Do("click TutorialOK", cannon ? "drag CannonLayout/UnitCell/Image " + Cannon + "[0]" : "drag SupportLayout/UnitCell/Image Cell/Button[0]", "wait 1");
        Assert.True(Over(FilePath.tutorial_Unit));
        Assert.Contains("Des \"Vacation!", s.Do("click BountyCell(Clone)", "wait 3", "screen Tutorial_Vacation(Clone)"));
        s.Do("click TutorialOK", "wait 1");
        Assert.True(Over(FilePath.tutorial_Vacation));

        // Continue with a day left asks first; Confirm goes on to the next target.
        screen = s.Do("click Continue", "wait 2", "click Confirm", "wait 3", "screen");
        Assert.Contains("[WantedPanel]", screen);
        Assert.DoesNotContain("TutorialOK", screen);

        // The next fight's panel shows its core again, which Tutorial_Battle_01 hid: new powers come from there.
        BattleManager battle = Singleton<BattleManager>.Instance();
        s.Do("click EnterBattle", "wait 1", "click Confirm");
        Play.WaitUntil(s, () => battle.inBattle && battle.turnStatus == TurnStatus.PlayerTurn);
        Assert.True(Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).core.activeSelf);
        s.Do("click EndTurnButton", "wait 10");
        // Reaching round 2 shows that the fight runs on without Tutorial_Battle_01.
        Play.WaitUntil(s, () => battle.round == 2 && battle.turnStatus == TurnStatus.PlayerTurn);
        Assert.DoesNotContain("Error:", s.Log);
    }

    private static void Restart(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.ContinueRun(s);
        string screen = s.Do("screen");
        Assert.Contains("[WantedPanel]", screen);
        // Tutorial_Battle_02 is left out of this list, because the check below is on
        // Tutorial_Battle_02_1.
        foreach (string tutorial in new[] { "Tutorial_Wanted", "Tutorial_Battle_01", "Tutorial_Unit", "Tutorial_Vacation" })
        {
            Assert.DoesNotContain(tutorial + "(Clone)", screen);
        }
        // Tutorial_Battle_02_1 is not over yet, so the next fight still shows it after the
        // restart.
        Assert.Contains("[Tutorial_Battle_02_1]", s.Do("click EnterBattle", "wait 1", "click Confirm", "wait 12", "screen"));
        Assert.DoesNotContain("Tutorial_Battle_01", s.Do("screen"));
    }

    // A tutorial that is over is not signed in: the run starts straight on the board, the others still wait.
    [Fact]
    public void OverTutorialIsNotSignedIn() => Isolated.Run(() =>
    {
        using var s = new Session();
        // The run starts with Tutorial_Wanted already marked over.
        Play.StartRun(s, 0, FilePath.tutorial_Wanted);
        string screen = s.Do("screen");
        Assert.Contains("[WantedPanel]", screen);
        Assert.DoesNotContain("[Tutorial_Wanted]", screen);
        // Tutorial_Treasure is not over, so it is still signed in.
        Assert.Contains("[Tutorial_Treasure]", screen);
    });

    // Tutorials signed in at the run's start stay up while a fight hides the board's panels: in the third fight
    // Tutorial_Battle_03 points out the shield on the first turn.
    [Fact]
    public void TutorialSignedAtRunStartShowsInALaterFight() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, 0, FilePath.tutorial_Wanted, FilePath.tutorial_Battle_01, FilePath.tutorial_Battle_02, FilePath.tutorial_Battle_02_1);
        // The small phase is 0-based, so 2 makes the next fight the third.
        Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase = 2;
        Assert.Contains("Des \"Your shield is shown here", s.Do("click EnterBattle", "wait 12", "screen Tutorial_Battle_03(Clone)"));
    });

    // Keyword tutorials: a keyword's first tips mark its tutorial over; resting on the tips a while offers its guide,
    // and the guide key opens the tutorial dictionary on it.
    [Fact]
    public void KeywordTipsLeadToTheirGuide() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, 0, FilePath.tutorial_Wanted);
        // Unit 12103's tips carry the Power Added keyword.
        Singleton<ItemManager>.Instance().AddItem(12103, 1);
        s.Do("wait 1", "click SupportLayout/UnitCell/Image", "wait 1");
        Assert.True(Over(FilePath.tutorial_PowerAdded));
        // The guide hint shows only after resting on the tips for a few seconds.
        Assert.Contains("Press the guide key (Tab) to read about <color=#FFD24A>Power Added</color>", s.Do("wait 4", "screen ItemTipsPanel(Clone)"));
        Assert.Contains("Title \"Power Added\"", s.Do("key KeyWordTutorial", "wait 2", "screen TutorialDicPanel(Clone)"));
    });

    // From the second level on, the ship selection explains the random pilots; clicked through, the tutorial is over,
    // saved in the profile, and does not show after a restart.
    [Fact]
    public void ClickedAwayTutorialIsSavedAndStaysAway() => Play.Starts(ClickThroughRandomPilot, RandomPilotStaysAway);

    private static void ClickThroughRandomPilot(string dataPath)
    {
        using var s = new Session(dataPath);
        // totalLV is 0-based, so 1 is the second level.
        Play.NewProfile(s).totalLV = 1;
        Play.ChooseShip(s);
        Assert.Contains("Des \"Every ship gets three random pilots to choose from.\"", s.Do("screen Tutorial_RandomPilot(Clone)"));
        Assert.Contains("Des \"Not happy with them? Reroll the pilots here.\"", s.Do("click TutorialOK", "wait 1", "screen Tutorial_RandomPilot(Clone)"));
        s.Do("click TutorialOK", "wait 1");
        Assert.Null(Singleton<UIManager>.Instance().GetPanel<Tutorial_RandomPilot>(FilePath.tutorial_RandomPilot));
        // Read from the profile file, so this shows the flag was written to disk.
        SaveDataPack saved = Singleton<JsonManager>.Instance().LoadPermanentData<SaveDataPack>("datas");
        Assert.True(saved.GetCurrentData().tutorials.Single(t => t.panelName == FilePath.tutorial_RandomPilot).isOver);
    }

    private static void RandomPilotStaysAway(string dataPath)
    {
        using var s = new Session(dataPath);
        // This start reuses the profile saved by ClickThroughRandomPilot, with its level
        // unchanged.
        s.Do("wait 6", "click Continue", "wait 2", "click ShipButton0", "wait 1");
        Assert.Contains("[ShipSelectPanel]", s.Do("screen"));
        Assert.DoesNotContain("Tutorial_RandomPilot", s.Do("screen"));
    }

    // The powers loaded in a unit's slots.
    private static IEnumerable<(int, PowerColor)> Loads(ShipUnitController unit) =>
        unit.unitSlots.Where(slot => slot.powerData != null).Select(slot => (slot.powerData.power, slot.powerData.powerColor));

    /// <summary>
    /// Reads the in-memory state of TutorialManager.
    /// </summary>
    private static bool Over(string panelName) => Singleton<TutorialManager>.Instance().IsTutorialOver(panelName);
}
