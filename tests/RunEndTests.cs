using System.IO;
using System.Linq;
using Xunit;

// Ending a run (given up, lost or won): the results panel, EXP and rolls onto the profile, then the run archived.
public class RunEndTests
{
    // One bounty won, then the run given up from the Menu: the results show the loss and their figures, the kill's EXP
    // goes onto the profile and the ship, the credits open and close; Confirm archives the run, empties the save and leads to ship
    // selection.
    [Fact]
    public void GivenUpRunEndsOnResultsAndIsArchived() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        // The pilot's ID is read now because it becomes part of the archive folder's name.
        int pilot = Singleton<ShipDatasManager>.Instance().currentPilotData.dataPilot.ID;
        Play.EndFight(s, true);
        // The run is given up through the banner's ESC menu and its confirmation, and the results
        // panel is printed once it has opened.
        string screen = s.Do("wait 5", "click ESC", "wait 1", "click GiveUp", "wait 1", "click Confirm", "wait 3", "screen ProcessOverPanel");

        SaveData profile = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        Assert.Contains("TitleResult \"Run Over\"", screen);
        Assert.Contains("ExpText \"2/10\"", screen);
        Assert.Contains("EnemyText \"1\"", screen);
        Assert.Contains("ReText \"0\"", screen);
        // A single won fight gives exp_normal, and both the profile and ship 7 receive it.
        Assert.Equal(Define.exp_normal, profile.exp);
        Assert.Equal(Define.exp_normal, profile.GetSaveDataShip(7).exp);

        screen = s.Do("click NameList", "wait 1", "screen NameListPanel");
        Assert.Contains("DesignAndDevTitle", screen);
        Assert.DoesNotContain("NameListPanel/", screen);
        screen = s.Do("click NameListPanel/CloseButton", "wait 1", "click Confirm", "wait 4", "screen");
        // Single() requires that slot 0 holds exactly one archived run.
        string archive = Directory.GetDirectories(Path.Combine(s.DataPath, "History/0")).Single();
        // The archive folder's name ends with ship 7, the pilot's ID, a 0 and the result of the
        // run.
        Assert.EndsWith("_7_" + pilot + "_0_Lose", archive);
        Assert.True(File.Exists(Path.Combine(archive, "wantedProcess.json")));
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(s.DataPath, "Save/0")));
        // The profile is read back from disk, so this also checks that the EXP was saved.
        Assert.Equal(Define.exp_normal, Singleton<JsonManager>.Instance().LoadPermanentData<SaveDataPack>("datas").saveDatas[0].exp);
        Assert.Contains("[ShipSelectPanel]", screen);
        Assert.Null(Singleton<WantedManager>.Instance().wantedProcess);
    });

    // A won run on a profile two levels up: its EXP fills a level (the unlocks it brings are shown on Unlock, each page
    // with no error), the ship's next difficulty opens, rolls are added, the boss fight is offered, and Confirm leads
    // back to the title.
    [Fact]
    public void WonRunLevelsUpUnlocksAndReturnsToTheTitle() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        SaveData profile = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        // 2 * expLimit + 5 leaves the profile at level 2 with 5 points. The asserted level 3 with
        // 0 EXP is what the win's EXP makes of those 5.
        profile.AddExp(2 * Define.expLimit + 5);
        // The rolls are read before the run ends, because the win adds to them.
        int rolls = profile.roll;
        Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Win);
        string screen = s.Do("wait 5", "screen ProcessOverPanel");

        Assert.Contains("TitleResult \"Bounty Complete\"", screen);
        Assert.Equal(3, profile.totalLV);
        Assert.Equal(0, profile.exp);
        Assert.Equal(1, profile.GetSaveDataShip(7).difficulty);
        Assert.Equal(rolls + 2, profile.roll);
        Assert.Contains("Unlock (button)", screen);
        // Confirm stays hidden until the unlock pages have been gone through.
        Assert.DoesNotContain("Confirm (button)", screen);

        string pages = s.Do("click Unlock", "wait 1", "screen ProcessOverUnlockPanel");
        // Each page is added to the text so the asserts below cover all of them. The loop stops
        // once Confirm appears, or after 5 more pages.
        for (int i = 0; i < 5 && !pages.Contains("Confirm (button)"); i++)
        {
            pages += s.Do("click ProcessOverUnlockPanel/Unlock", "wait 1", "screen ProcessOverUnlockPanel");
        }
        Assert.Contains("PilotHead(Clone)", pages);
        Assert.Contains("TalentSlotAndDes(Clone)", pages);
        Assert.True(profile.GetSaveDataShip(77).unlock);
        screen = s.Do("click ProcessOverUnlockPanel/Confirm", "wait 1", "screen ProcessOverPanel");
        Assert.Contains("BossFight (button)", screen);
        Assert.Contains("[LauncherPanel]", s.Do("click Confirm", "wait 4", "screen"));
        Assert.EndsWith("_Win", Directory.GetDirectories(Path.Combine(s.DataPath, "History/0")).Single());
        Assert.DoesNotContain("Error:", s.Log);
    });

    // EXP as SaveData.AddExp counts it: every expLimit points is a level, up to lvLimit (profile) or shiplvLimit (ship),
    // where the bar stays full.
    [Fact]
    public void ExpFillsLevelsUpToTheLimit() => Isolated.Run(() =>
    {
        SaveData profile = new SaveData();
        profile.AddExp(2 * Define.expLimit + 3);
        // For example, 2 * expLimit + 3 gives level 2 with 3 points left over.
        Assert.Equal((2, 3), (profile.totalLV, profile.exp));
        // One level below the cap, two levels' worth of EXP reaches lvLimit. The points beyond the
        // cap are lost and the bar stays at expLimit.
        profile.totalLV = Define.lvLimit - 1;
        profile.AddExp(2 * Define.expLimit);
        Assert.Equal((Define.lvLimit, Define.expLimit), (profile.totalLV, profile.exp));

        SaveDataShip ship = new SaveDataShip(7, true);
        // A ship given one level more than shiplvLimit allows stops at the same cap.
        ship.AddExp(Define.expLimit * (Define.shiplvLimit + 1));
        Assert.Equal((Define.shiplvLimit, Define.expLimit), (ship.lv, ship.exp));
    });

    // A treasure only offered (shown and skipped) counts as shown in the run's statistics, not as owned.
    [Fact]
    public void OfferedTreasureIsShownNotOwned() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        ProcessStatistics stats = Singleton<WantedManager>.Instance().wantedProcess.processStatistics;
        Tool.Database.DataTreasure data = Tool.Database.DataTreasureManager.Instance().GetDataByID(607);
        Singleton<WantedManager>.Instance().ShowTreasureChioce(new System.Collections.Generic.List<Tool.Database.DataTreasure> { data }, null, null);
        // CloseButton skips the offer without taking the treasure.
        s.Do("wait 1", "click CloseButton", "wait 1");
        Assert.DoesNotContain(607, Singleton<ItemManager>.Instance().treasures.Select(t => t.treasureID));
        Assert.DoesNotContain(607, stats.treasures);
        Assert.Contains(607, stats.treasuresShowed);
    });
}
