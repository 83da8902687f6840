using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The dictionary (LauncherPanel "Dic", shown once tutorial_Re is over -> DicBasePanel): units and treasures per ship,
// pilots and talents, tutorials, achievements and statistics of the current profile.
public class DictionaryTests
{
    // Three wins on the Hunter, one treasure found, achievement 12001 done: every tab lists entries that match its counters.
    [Fact]
    public void DictionaryOpensEachTabWithEntries() => Isolated.Run(() =>
    {
        using var s = new Session();
        s.Do("wait 6");
        // Made after the title is up, so RefreshButtonActive below can show Dic for this profile.
        SaveData data = CreateProfile();
        // Statistic 7 is the one shown as "Hunter" below.
        data.statisticDatas.Find(statistic => statistic.pro == 7).totalWin = 3;
        data.treasuresAdded.Add(607);
        Singleton<AchievementManager>.Instance().AddCount(12001, 1);
        Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel).RefreshButtonActive();

        string units = s.Do("click Dic", "wait 1", "click DicBasePanel(Clone)/Dic", "wait 1", "screen DicPanel(Clone)");
        string pilots = s.Do("click DicPanel(Clone)/CloseButton", "wait 1", "click DicBasePanel(Clone)/Pilot", "wait 1", "screen PilotShowCasePanel");
        string talents = s.Do("click TalentButton", "screen TalentShowCasePanel");
        string tutorials = s.Do("click PilotDicInfoPanel(Clone)/CloseButton", "wait 1", "click DicBasePanel(Clone)/Tutorial", "wait 1", "screen TutorialDicPanel(Clone)");
        string lastTutorial = s.Do("click TutorialSlot(Clone)", "screen TutorialDicPanel(Clone)");
        string achievements = s.Do("click TutorialDicPanel(Clone)/CloseButton", "wait 1", "click DicBasePanel(Clone)/Statistic", "wait 1", "screen AchievementDicPanel");
        string statistics = s.Do("click Tabs/Statistic", "screen StatisticDicPanel");

        // Every unit cell listed counts as unlocked, so X and N both equal the number of cells.
        Assert.Equal((Count("UnitCell\\(Clone\\)", units), Count("UnitCell\\(Clone\\)", units)), Unlocked("UnitText", units));
        // One treasure was added, so the counter reads 1/N.
        Assert.Equal((1, Count("ItemTreasureCell\\(Clone\\)", units)), Unlocked("TreasureText", units));
        // A pilot showing UnlockText is still locked, so the unlocked count is the heads without
        // it.
        Assert.Equal((Count("PilotHead\\(Clone\\)", pilots) - Count("UnlockText", pilots), Count("PilotHead\\(Clone\\)", pilots)), Unlocked("Unlock", pilots));
        Assert.Equal(Count("TalentSlotAndDes\\(Clone\\)", talents), Unlocked("Unlock", talents).total);
        Assert.True(Count("TutorialSlot\\(Clone\\)", tutorials) == data.tutorials.Count, tutorials);
        Assert.Contains("Title \"Power Added\"\n  Des \"Extra energy added to a unit when it fires.\"", tutorials);
        Assert.Contains("Title \"Favourite Pilot\"\n  Des \"You can favour one pilot so that the next roll always includes them.\"", lastTutorial);
        Assert.True(Count("AchievementSlot\\(Clone\\)", achievements) == 6, achievements);
        // Sorted sprite names; only 12001, the one counted up, lacks the "_lock" suffix.
        Assert.Equal(new[] { "achievement_10001_lock", "achievement_11001_lock", "achievement_12001", "achievement_13001_lock", "achievement_14001_lock", "achievement_15001_lock" },
            UnityEngine.Object.FindObjectsOfType<AchievementSlot>(true).Select(slot => slot.image.sprite.name).OrderBy(name => name));
        // A fresh profile has no play time, and the 3 wins appear both overall and for the Hunter.
        Assert.Contains("GeneralText \"Overall\"\n  Text \"Play time: 00:00:00\"\n  Text \"Wins: 3\"", statistics);
        Assert.Contains("Ship1Text \"Hunter\"\n  Text \"Play time: 00:00:00\"\n  Text \"Wins: 3\"", statistics);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // Past the first boss with none of the six keyword tutorials seen yet (TutorialManager marks those over on a
    // keyword's first tips): the Tutorials page lists every tutorial the profile holds, the seen ones by name and the
    // six as "???", opens on the first, and the dictionary still closes.
    [Fact]
    public void TutorialsPageListsSeenAndLockedEntries() => Isolated.Run(() =>
    {
        using var s = new Session();
        s.Do("wait 6");
        SaveData data = CreateProfile();
        string[] keywords = { FilePath.tutorial_PowerAdded, FilePath.tutorial_LoadFull, FilePath.tutorial_Charge, FilePath.tutorial_Use, FilePath.tutorial_Overclock, FilePath.tutorial_Triangle };
        // All other tutorials stay over, so exactly these six should show as "???".
        data.tutorials.FindAll(tutorial => keywords.Contains(tutorial.panelName)).ForEach(tutorial => tutorial.isOver = false);
        Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel).RefreshButtonActive();

        string tutorials = s.Do("click Dic", "wait 1", "click DicBasePanel(Clone)/Tutorial", "wait 1", "screen TutorialDicPanel(Clone)");
        Assert.Equal(data.tutorials.Count, Count("TutorialSlot\\(Clone\\)", tutorials));
        Assert.Equal(keywords.Length, Count("\"\\?\\?\\?\"", tutorials));
        Assert.Contains("Title \"Bounty Board\"", tutorials);
        Assert.Contains("[DicBasePanel]", s.Do("click TutorialDicPanel(Clone)/CloseButton", "wait 1", "screen"));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // The title's Dic button waits for the profile's tutorial_Re to be over.
    [Fact]
    public void DicButtonShowsOnceTutorialReIsOver() => Isolated.Run(() =>
    {
        using var s = new Session();
        s.Do("wait 6");
        SaveData data = CreateProfile();
        // Refreshed after each change, since the button's visibility is only re-read by
        // RefreshButtonActive.
        data.tutorials.Find(tutorial => tutorial.panelName == FilePath.tutorial_Re).isOver = false;
        LauncherPanel launcher = Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel);
        launcher.RefreshButtonActive();
        Assert.DoesNotContain("Dic (button)", s.Do("screen LauncherPanel(Clone)"));

        data.tutorials.Find(tutorial => tutorial.panelName == FilePath.tutorial_Re).isOver = true;
        launcher.RefreshButtonActive();
        Assert.Contains("Dic (button)", s.Do("screen LauncherPanel(Clone)"));
    });

    // A profile in slot 0 whose tutorials are all over, as PlayerGroundStart makes it.
    private static SaveData CreateProfile()
    {
        SaveManager save = Singleton<SaveManager>.Instance();
        save.CreateSaveData(0, "Tester");
        SaveData data = save.saveDataPack.GetCurrentData();
        // Tutorials and achievements are built for the new profile before all tutorials are marked
        // over.
        Singleton<TutorialManager>.Instance().InitTutrialForData(ref data.tutorials);
        data.tutorials.ForEach(tutorial => tutorial.isOver = true);
        Singleton<AchievementManager>.Instance().InitAchievementData(ref data.achievementDatas);
        return data;
    }

    private static int Count(string pattern, string screen) => Regex.Matches(screen, pattern).Count;

    // The "Unlocked X/N" counter a tab shows under that name (N > 0).
    private static (int unlocked, int total) Unlocked(string name, string screen)
    {
        // N must start with 1-9, so a counter of 0 fails the match; on failure the whole screen is
        // shown.
        Match match = Regex.Match(screen, name + " \"Unlocked (\\d+)/([1-9]\\d*)\"");
        Assert.True(match.Success, screen);
        return (int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value));
    }
}
