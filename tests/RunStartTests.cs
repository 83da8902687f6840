using System.IO;
using System.Linq;
using Xunit;

// From the title screen: save profiles, a new run (ship, pilot, difficulty), the bounty board, continuing a saved run.
public class RunStartTests
{
    // A profile in slot 1 and slot 2, then slot 1 deleted once the deletion is confirmed (a cancelled one keeps it).
    [Fact]
    public void ProfilesAreCreatedAndDeleted() => Isolated.Run(() =>
    {
        using var s = new Session();
        // "wait 6" gives the title screen time to come up. Slot0 and Slot1 are filled in that
        // order, so index 1 is the profile named "Save2".
        s.Do("wait 6", "click \"New Game\"", "click Slot0", "wait 1", "click \"New Game\"", "click Slot1", "wait 1");
        s.Do("click \"New Game\"", "click Delete0", "click Cancel", "wait 1");
        Assert.NotNull(Singleton<SaveManager>.Instance().saveDataPack.saveDatas[0]);
        string screen = s.Do("click Delete0", "click Confirm", "wait 1", "screen SaveDataPanel(Clone)");

        SaveDataPack saved = Singleton<JsonManager>.Instance().LoadPermanentData<SaveDataPack>("datas");
        Assert.Null(saved.saveDatas[0]);
        Assert.Equal("Save2", saved.saveDatas[1].playerName);
        // Once slot 0 is deleted, the remaining profile in slot 1 becomes the current one.
        Assert.Equal(1, saved.currentSaveData);
        Assert.True(File.Exists(Path.Combine(s.DataPath, "Save/Data/datas.json")));
        Assert.Contains("Delete1 (button)", screen);
        Assert.DoesNotContain("Delete0 (button)", screen);
    });

    // Ship 7, the first pilot, Start: the warp leads to the run; on a fresh profile Tutorial_Wanted brings the first bounty.
    [Fact]
    public void NewRunStarts() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.NewProfile(s);
        Play.ChooseShip(s);
        // The first pilot is the one that is chosen, so its ID is read before Start.
        int pilot = Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots[0].ID;
        Play.Start(s);

        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        Assert.NotNull(process);
        Assert.Equal(7, Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataID);
        Assert.Equal(ShipType.Shield, Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipType);
        Assert.Equal(pilot, Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot.ID);
        Assert.NotNull(ShipRefitController.shipRefitController);
        string screen = s.Do("click TutorialStart", "wait 2", "screen");
        Assert.Contains("[BannerPanel]", screen);
        Assert.Contains("[WantedPanel]", screen);
        Assert.Equal(101, process.currentWanted.enemyData.ID);
        // Starting the run already writes it under Save/0/Save.
        Assert.True(File.Exists(Path.Combine(s.DataPath, "Save/0/Save/wantedProcess.json")));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // Start does nothing while no ship or pilot is chosen; Up stops at the ship's unlocked difficulty, Down at 0.
    [Fact]
    public void StartNeedsAPilotAndDifficultyStaysInItsRange() => Isolated.Run(() =>
    {
        using var s = new Session();
        // Difficulty 1 is unlocked on ship 7, so the Up presses below can only reach 1.
        Play.NewProfile(s).GetSaveDataShip(7).difficulty = 1;
        Play.OpenShipSelection(s);
        // Start is pressed once before a ship is chosen and once after, with no pilot chosen. Both
        // presses must leave the game on ship selection.
        s.Do("click Start", "wait 1", "click ShipButton0", "wait 1", "click Start", "wait 3");
        Assert.Null(Singleton<WantedManager>.Instance().wantedProcess);
        Assert.Contains("[ShipSelectPanel]", s.Do("screen"));

        s.Do("click PilotPanel0/PilotSelect", "wait 1");
        Assert.Contains("DifficultyNumText \"1\"", s.Do("click Up", "click Up", "screen DifficultyNumText"));
        Assert.Contains("DifficultyNumText \"0\"", s.Do("click Down", "click Down", "screen DifficultyNumText"));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // The board shows the target and its rewards; a reroll draws a new target while rerolls are left, none after;
    // Attack asks first while units wait in the hold and cells are empty, and only a confirmed attack starts the battle.
    [Fact]
    public void BountyBoardRerollsAndAttacks() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, 0, FilePath.tutorial_Wanted);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        string screen = s.Do("screen WantedPanel(Clone)");
        Assert.Contains("Ship \"" + Lean.Localization.LeanLocalization.GetTranslationText(process.currentWanted.enemyData.Name) + "\"", screen);
        Assert.Contains("RewardTag(Clone)", screen);
        // A fresh run has no rerolls, so the board offers no RefreshButton.
        Assert.DoesNotContain("RefreshButton", screen);

        // With treasure 1011 added, RefreshButton appears.
        Singleton<ItemManager>.Instance().AddTreasure(1011);
        int first = process.currentWanted.enemyData.ID;
        s.Do("click RefreshButton", "wait 1");
        int second = process.currentWanted.enemyData.ID;
        Assert.NotEqual(first, second);
        // The single reroll is used up.
        Assert.Equal(0, Define.defineValue.enemyWantedRerollCount);
        // When a button is missing, Do returns the host's message instead of failing.
        Assert.Contains("no 'RefreshButton' on screen", s.Do("click RefreshButton", "wait 1"));
        Assert.Equal(second, process.currentWanted.enemyData.ID);

        // A unit waiting in the hold is what makes Attack ask for confirmation first.
        Singleton<ItemManager>.Instance().AddItem(11001, 1);
        s.Do("click EnterBattle", "wait 1", "click Cancel", "wait 1");
        Assert.True(Singleton<UIManager>.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel).show);
        Assert.NotNull(ShipRefitController.shipRefitController);
        s.Do("click EnterBattle", "wait 1", "click Confirm", "wait 2");
        Assert.False(Singleton<UIManager>.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel).show);
        // Unity's == treats a destroyed object as null, which Assert.Null's reference check would
        // not.
        Assert.True(ShipRefitController.shipRefitController == null);
    });

    // Quit and start again: Continue brings back the same target, coins and units; the title's Cancel gives the run up.
    [Fact]
    public void SavedRunContinues() => Play.Starts(PlayAndQuit, Continue, GiveUp);

    /// <summary>
    /// Each step opens its own Session on the same folder, so state carries over only through the
    /// files on disk.
    /// </summary>
    private static void PlayAndQuit(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.StartRun(s, 0, FilePath.tutorial_Wanted);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        Singleton<ItemManager>.Instance().AddItem(11001, 1);
        process.AddCoin(3);
        Singleton<SaveManager>.Instance().Save();
        // The expected target and coins go to a file because the next start has nothing else to
        // read them from.
        File.WriteAllText(Path.Combine(dataPath, "expected.txt"), process.currentWanted.enemyData.ID + " " + process.starCoin);
    }

    private static void Continue(string dataPath)
    {
        using var s = new Session(dataPath);
        string[] expected = File.ReadAllText(Path.Combine(dataPath, "expected.txt")).Split(' ');
        // The title offers Continue only while a saved run exists.
        Assert.Contains("ContinueText \"Continue\"", s.Do("wait 6", "screen"));
        string screen = s.Do("click Continue", "wait 3", "screen");

        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        Assert.Equal(int.Parse(expected[0]), process.currentWanted.enemyData.ID);
        Assert.Equal(int.Parse(expected[1]), process.starCoin);
        Assert.Equal(11001, Singleton<ItemManager>.Instance().itemUnits.Single().unitData.id);
        Assert.Contains("[WantedPanel]", screen);
        Assert.Contains("[InventoryPanel]", screen);
        Assert.DoesNotContain("Error:", s.Log);
    }

    private static void GiveUp(string dataPath)
    {
        using var s = new Session(dataPath);
        // Cancel on the title gives the saved run up. The process stays loaded and is marked as
        // lost.
        s.Do("wait 6", "click Cancel", "wait 1", "click Confirm", "wait 2");
        Assert.Equal(WantedProcessStatus.Lose, Singleton<WantedManager>.Instance().wantedProcess.processStatus);
    }
}
