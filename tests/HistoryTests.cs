using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The archive of ended runs: listed from the title, opened one at a time, boss fights replayed, and cleared.
public class HistoryTests
{
    // A lost run and a won one: History lists both, opens the won one (its figures and Boss Fight), and deleting the
    // losses can be declined; once confirmed, it keeps the win.
    [Fact]
    public void HistoryListsOpensAndDeletesLosses() => Isolated.Run(() =>
    {
        // The profile's first run ends in a loss.
        using var s = new Session();
        Play.StartRun(s);
        Play.EndFight(s, false);
        // After the loss, the results lead back to the ship selection, and ShipButton0 picks the
        // ship for a second run.
        s.Do("wait 5", "click Confirm", "wait 4", "click ShipButton0", "wait 1");
        Play.Start(s);
        // The second run is marked won directly, with no fight.
        Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Win);
        s.Do("wait 5", "click Confirm", "wait 4");

        string screen = s.Do("click History", "wait 2", "screen HistoryPanel");
        // The panel header counts the archived runs by outcome: one of each here.
        Assert.Contains("Victory</color>:1 | <color=#E65C5C>Defeat</color>:1", screen);
        Assert.Equal(2, Slots().Length);
        // The won run is opened by invoking its slot's button directly.
        Slots().Single(slot => slot.resultText.text.Contains("Victory")).button.onClick.Invoke();
        screen = s.Do("wait 3", "screen HistoryProcessStatistics");
        Assert.Contains("BossFight (button)", screen);
        Assert.Contains("ReText \"0\"", screen);
        // Opening an archive loads it into the live wantedProcess, so its status reads Win.
        Assert.Equal(WantedProcessStatus.Win, Singleton<WantedManager>.Instance().wantedProcess.processStatus);

        s.Do("click Back", "wait 2", "click CancelLoseButton", "wait 1");
        // Declining the confirmation gives an empty answer, and both archive folders are still
        // there.
        Assert.Equal("", s.Do("click Cancel", "wait 1").Trim());
        // Each ended run is archived as one folder under History/0.
        Assert.Equal(2, Directory.GetDirectories(Path.Combine(s.DataPath, "History/0")).Length);
        screen = s.Do("click CancelLoseButton", "wait 1", "click Confirm", "wait 1", "screen HistoryPanel");
        // The status is the last part of a folder name, so only the lost run's folder is gone.
        Assert.EndsWith("_Win", Directory.GetDirectories(Path.Combine(s.DataPath, "History/0")).Single());
        Assert.Contains("Victory", Slots().Single().resultText.text);
        Assert.Contains("Defeat</color>:0", screen);
    });

    // From a won run's results, Boss Fight archives the run and replays its bosses: five fights won in a row mark
    // the archive "_over" and bring back its statistics.
    [Fact]
    public void BossReplayIsFoughtToItsEnd() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Win);
        // Boss Fight is offered on a won run's results, five seconds after the win.
        string screen = s.Do("wait 5", "click BossFight", "wait 3", "screen HistoryBossFight");
        Assert.Contains("ProcessText \"Boss fight 1/5\"", screen);
        // One round per queued boss; the progress text above reads "1/5" for this count.
        for (int i = 0; i < HistoryBossFightProcess._fightCount; i++)
        {
            s.Do("click EnterBattle", "wait 8");
            Assert.True(Singleton<BattleManager>.Instance().inBattle);
            Assert.IsType<EnemyShipBossFightData>(Singleton<BattleManager>.Instance().enemyShip.shipData);
            // The boss is downed the way a last hit downs it, without playing the fight out.
            Singleton<BattleManager>.Instance().ShipDownHandler(Singleton<BattleManager>.Instance().enemyShip);
            s.Do("wait 5");
        }

        // Clearing every boss appends "_over" to the same folder rather than adding a new one.
        Assert.EndsWith("_Win_over", Directory.GetDirectories(Path.Combine(s.DataPath, "History/0")).Single());
        Assert.True(Singleton<WantedManager>.Instance().wantedProcess.bossSuccessive);
        // The replay queue is consumed one boss per win, so it is empty at the end.
        Assert.Empty(HistoryBossFightProcess.enemyIDs);
        Assert.Contains("[HistoryProcessStatistics]", s.Do("screen"));
    });

    // A boss fight lost ends the replay: the archive is loaded again as it was, not marked.
    [Fact]
    public void LostBossFightReloadsTheArchive() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Win);
        s.Do("wait 5", "click BossFight", "wait 3");
        // The very first boss fight of the replay is lost.
        Play.EndFight(s, false);
        string screen = s.Do("wait 5", "screen");

        Assert.Contains("[HistoryProcessStatistics]", screen);
        Assert.DoesNotContain("[HistoryBossFight]", screen);
        Assert.EndsWith("_Win", Directory.GetDirectories(Path.Combine(s.DataPath, "History/0")).Single());
        Assert.False(Singleton<WantedManager>.Instance().wantedProcess.bossSuccessive);
    });

    // Archive folders are <time>_<ship>_<pilot>_<difficulty>_<status>[_over]: a run still During counts as a loss,
    // "_over" as a boss fight cleared; unknown ships and other folders are not listed. One deleted alone is gone.
    [Fact]
    public void ArchiveFolderNamesGiveTheList() => Play.Starts(CreateProfile, ListAndDelete);

    /// <summary>
    /// The first start only makes the profile, so the second start finds it on disk along with the
    /// folders written between the two starts.
    /// </summary>
    private static void CreateProfile(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.NewProfile(s);
    }

    private static void ListAndDelete(string dataPath)
    {
        string history = Path.Combine(dataPath, "History/0");
        // Four folders: a won run with bosses cleared, a During run (counted as a loss), a win on
        // ship 99 (unknown, so not listed), and "notes" (which does not fit the name pattern).
        foreach (string name in new[] { "2026-01-02 03^04^05_7_10001_2_Win_over", "2026-01-03 03^04^05_7_10001_0_During", "2026-01-04 03^04^05_99_10001_0_Win", "notes" })
        {
            Directory.CreateDirectory(Path.Combine(history, name));
        }
        using var s = new Session(dataPath);
        string screen = s.Do("wait 6", "click History", "wait 2", "screen HistoryPanel");

        Assert.Contains("Victory</color>:1 | <color=#E65C5C>Defeat</color>:1 | <color=#FF8B25>Boss fights cleared</color>:1", screen);
        HistorySlot won = Slots().Single(slot => slot.resultText.text.Contains("Victory"));
        // The folder's "^" become ":" and its "-" become "/" on screen; ship 7 shows as "Hunter",
        // and difficulty 2 is shown as is.
        Assert.Equal(("2026/01/02 03:04:05", "Hunter", "2"), (won.timeText.text, won.shipText.text, won.difText.text));
        Assert.True(won.bossFightMark.activeSelf);

        // ClearButton deletes one archive only, unlike CancelLoseButton, which deletes every loss.
        Slots().Single(slot => slot.resultText.text.Contains("Defeat")).transform.Find("ClearButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        screen = s.Do("wait 1", "click Confirm", "wait 1", "screen HistoryPanel");
        Assert.Contains("Defeat</color>:0", screen);
        Assert.False(Directory.Exists(Path.Combine(history, "2026-01-03 03^04^05_7_10001_0_During")));
        Assert.Single(Slots());
    }

    // Re-rolling the boss to replay never draws the current boss nor one already queued.
    [Fact]
    public void BossRerollDrawsANewBoss() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Win);
        s.Do("wait 5", "click BossFight", "wait 3");
        HistoryBossFight panel = Singleton<UIManager>.Instance().GetPanel<HistoryBossFight>(FilePath.historyBossFight);
        // Twenty re-rolls, so a repeat of the current boss or of a queued one would be likely to
        // show.
        for (int i = 0; i < 20; i++)
        {
            List<int> before = HistoryBossFightProcess.enemyIDs.ToList();
            panel.ReRandomCurrentEnemyShip();
            // The boss to fight sits at index 0, and the new one was nowhere in the queue before.
            Assert.DoesNotContain(HistoryBossFightProcess.enemyIDs[0], before);
            // The queue keeps its length and holds no duplicates after the re-roll.
            Assert.Equal(before.Count, HistoryBossFightProcess.enemyIDs.Distinct().Count());
        }
    });

    /// <summary>
    /// Unity's FindObjectsOfType returns only active objects, so a deleted or hidden slot is not
    /// counted.
    /// </summary>
    private static HistorySlot[] Slots() => UnityEngine.Object.FindObjectsOfType<HistorySlot>();
}
