using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using Xunit;

// Talents (TA_*): the pilot's fixed talent and the random ones rolled with it, and talents chosen later in the run.
public class TalentTests
{
    // Lao (10004) with Big Spender (fixed: coins gained are doubled, at most 60 held) and Retail Therapy (random:
    // spending coins repairs 1 HP): both show on the banner and both act in the run.
    [Fact]
    public void FixedAndRandomTalentsActInTheRun() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, new Pilot(10004, new List<int> { 50101 }, 0), 5);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        PlayerShipData ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        string screen = s.Do("screen BannerPanel(Clone)", "click TalentSlotResult(Clone)", "screen ItemTipsPanel(Clone)");
        // Splitting on the marker gives one more piece than there are slots, so this counts
        // exactly two talent slots.
        Assert.Equal(2, screen.Split("TalentSlotResult(Clone)").Length - 1);
        Assert.Contains("recover <color=#F4FF58>1</color> HP", screen);
        Assert.Equal(60, Define.defineValue.coinLimit);

        Play.Event(s, 1541, 0);
        // The first event leaves 24 coins, that is 12 + 12.
        Assert.Equal(12 + 12, process.starCoin);
        Play.Event(s, 2007, 0);
        // Event 2007 costs 5 HP, which leaves room for a repair.
        Assert.Equal(ship.maxHP - 5, ship.currentHP);
        Play.Event(s, 2011, 1);
        // Spending 8 coins drops the coins from 24 to 16 and repairs 1 HP, taking the hull from
        // maxHP - 5 to maxHP - 4.
        Assert.Equal(24 - 8, process.starCoin);
        Assert.Equal(ship.maxHP - 4, ship.currentHP);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // At profile level 0 the roll leaves both random slots shut; from level 5 the next visit re-rolls with one open,
    // filled with a random (type 1) talent unlocked at that level.
    [Fact]
    public void RandomTalentSlotsOpenWithTheProfileLevel() => Isolated.Run(() =>
    {
        using var s = new Session();
        SaveData data = Play.NewProfile(s);
        Play.ChooseShip(s);
        Assert.All(data.GetSaveDataShip(7).pilots, pilot => Assert.Empty(pilot.randomTalentIDs));

        // The profile gains five levels' worth of EXP.
        data.AddExp(Define.expLimit * 5);
        // Leaving and choosing the ship again rolls the pilots' talents anew.
        s.Do("click CloseButton", "wait 2");
        Play.ChooseShip(s);
        List<Pilot> pilots = data.GetSaveDataShip(7).pilots;
        Assert.Equal(3, pilots.Count);
        // Single() also checks that exactly one random slot has opened for each pilot.
        foreach (DataTalent talent in pilots.Select(pilot => DataTalentManager.Instance().GetDataByID(pilot.randomTalentIDs.Single())))
        {
            Assert.Equal(1, talent.Type);
            Assert.True(talent.UnlockLV <= 5);
        }
    });

    // A talent picked from a talent choice joins the pilot: it shows on the banner and counts from then on.
    [Fact]
    public void AChosenTalentJoinsThePilot() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, new Pilot(10004, new List<int>(), 0));
        Singleton<WantedManager>.Instance().ShowTalentChioce(new List<DataTalent> { DataTalentManager.Instance().GetDataByID(50106) });
        s.Do("wait 1", "click ItemTalentCell(Clone)/Image", "wait 1");
        PlayerPilotData pilot = Singleton<ShipDatasManager>.Instance().currentPilotData;
        // The pilot's fixed talent 50004 comes first, then the chosen one.
        Assert.Equal(new[] { 50004, 50106 }, pilot.talents.Select(talent => talent.id));
        // The chosen talent leaves the pool, so it cannot be offered again.
        Assert.DoesNotContain(Singleton<WantedManager>.Instance().wantedProcess.talentPool, talent => talent.ID == 50106);

        Singleton<ItemManager>.Instance().AddTreasure(1034);
        string screen = s.Do("wait 1", "screen BannerPanel(Clone)");
        Assert.Equal(2, screen.Split("TalentSlotResult(Clone)").Length - 1);
        Assert.Contains("ProcessText \"1\"", screen);
    });

    // Quit and continue: the saved talents come back and act once each (a coin gained is doubled once, not twice).
    [Fact]
    public void SavedTalentsComeBackOnContinue() => Play.Starts(PlayAndQuit, Continue);

    private static void PlayAndQuit(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.StartRun(s, new Pilot(10004, new List<int> { 50101 }, 0), 5);
        Singleton<SaveManager>.Instance().Save();
    }

    private static void Continue(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.ContinueRun(s);
        PlayerPilotData pilot = Singleton<ShipDatasManager>.Instance().currentPilotData;
        // Each talent is restored once, the fixed one first and then the random one.
        Assert.Equal(new[] { "TA_DoubleCoinButLimit", "TA_CostStarRecover" }, pilot.talentSkills.Select(skill => skill.GetType().Name));
        Assert.IsType<PM_10004>(pilot.pilotMono);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        process.AddCoin(3);
        // 3 coins doubled once give 6 on top of the 12 held. If the talent were restored twice,
        // the result would differ.
        Assert.Equal(12 + 6, process.starCoin);
    }
}
