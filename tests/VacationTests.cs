using System.Linq;
using Xunit;

// The vacation map after the rewards: events bought with days, the refresh, and Continue to the next target or sector.
public class VacationTests
{
    // An event costs its days and starts; once it is over the map is back without it. Continue asks while an event is
    // still affordable (Cancel stays), then the days are dropped and the next target of the sector is on the board.
    [Fact]
    public void EventSpendsDaysAndContinueLeadsToTheNextTarget() => Isolated.Run(() =>
    {
        using var s = new Session();
        WantedProcess process = OpenMap(s, 3);
        Assert.Equal(3, process.currentDays);
        string screen = s.Do("screen VacationEventPanel(Clone)");
        Assert.Contains("DaysText \"Vacation days left: <color=#E5F4FF>3</color>\"", screen);
        Assert.Contains("Event2 (button)", screen);

        // Event2 costs 2 days: 3 − 2 = 1.
        s.Do("click Event2", "wait 1");
        Assert.Equal(1, process.currentDays);
        // 1160 is Event2's id from OpenMap.
        Assert.Equal(1160, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.Contains("[EncounterEventPanel]", s.Do("screen"));
        screen = s.Do("click Option0", "wait 2", "screen VacationEventPanel(Clone)");
        // A finished event is removed from the map, while unplayed ones stay.
        Assert.DoesNotContain("Event2 (button)", screen);
        Assert.Contains("Event0 (button)", screen);

        screen = s.Do("click Continue", "wait 1", "screen CheckConfirmPanel(Clone)");
        // One day is left and Event0 costs one, so Continue asks before dropping it.
        Assert.Contains("You still have days for an event", screen);
        s.Do("click Cancel", "wait 1");
        Assert.Contains("[VacationEventPanel]", s.Do("screen"));
        // Cancel leaves the phase where it was.
        Assert.Equal(0, process.wantedPhases.currentSmallPhase);

        s.Do("click Continue", "wait 1", "click Confirm", "wait 2");
        Assert.Equal(1, process.wantedPhases.currentSmallPhase);
        // Days that are not spent are dropped, not carried to the next target.
        Assert.Equal(0, process.currentDays);
        // The next target is entry 1 of sector 0's enemy list.
        Assert.Equal(process.wantedPhases.enemyIDs[0][1], process.currentWanted.enemyData.ID);
        Assert.Equal(WantedProcessStatus.NotStart, process.currentWanted.battleOver);
        screen = s.Do("screen");
        Assert.Contains("[WantedPanel]", screen);
        Assert.DoesNotContain("[VacationEventPanel]", screen);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // An event dearer than the days left does not start. With DayDreamer's rate the missing days are bought with coins
    // once confirmed, leaving no day, not fewer; with nothing affordable left Continue goes on without asking.
    [Fact]
    public void DearEventNeedsCoinsForTheMissingDays() => Isolated.Run(() =>
    {
        using var s = new Session();
        WantedProcess process = OpenMap(s, 1);
        // One day left and Event2 needs two.
        string screen = s.Do("click Event2", "wait 1", "screen");
        Assert.Equal(1, process.currentDays);
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.Contains("[VacationEventPanel]", screen);
        Assert.Contains("TitleText \"Not enough days\"", screen);

        // 50102 is DayDreamer, whose rate turns missing days into coins.
        Singleton<ShipDatasManager>.Instance().currentPilotData.AddTalent(50102);
        // Extra coins make sure the 3-coin price can be paid.
        process.AddCoin(5);
        int coins = process.starCoin;
        // One missing day costs 3 star coins.
        Assert.Contains("Pay 3 star coins for the 1 missing days?", s.Do("click Event2", "wait 1", "screen CheckConfirmPanel(Clone)"));
        s.Do("click Confirm", "wait 1");
        // The bought day covers the gap, so the days end at 0 and never go negative.
        Assert.Equal(0, process.currentDays);
        Assert.Equal(coins - 3, process.starCoin);
        Assert.Equal(1160, Singleton<WantedManager>.Instance().eventProcess.currentEvent);

        s.Do("click Option0", "wait 2", "click Continue", "wait 2");
        // With 0 days nothing is affordable, so no confirm is asked; a panel that was never
        // created counts as not shown.
        Assert.False(Singleton<UIManager>.Instance().GetPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel)?.show ?? false);
        Assert.Equal(1, process.wantedPhases.currentSmallPhase);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // With the refresh talent the map shows RefreshButton: it draws the events anew, once.
    [Fact]
    public void RefreshDrawsNewEventsOnce() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        // 50111 is the refresh talent.
        Singleton<ShipDatasManager>.Instance().currentPilotData.AddTalent(50111);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        EventGroup first = process.currentWanted.eventGroup;
        Play.WinBattle(s);
        s.Do("click CancelButton", "wait 1", "click Confirm", "wait 2");
        Assert.Contains("RefreshButton (button)", s.Do("screen VacationEventPanel(Clone)"));

        s.Do("click RefreshButton", "wait 2");
        Assert.NotSame(first, process.currentWanted.eventGroup);
        Assert.Equal(3, process.currentWanted.eventGroup.events.Count);
        // The refresh flag is cleared once used, which makes the refresh a one-time action.
        Assert.False(Define.defineValue.vacationRefresh);
        Assert.DoesNotContain("RefreshButton", s.Do("screen VacationEventPanel(Clone)"));
    });

    // After the sector's boss, Continue shows the sector change; a click on it warps to the next sector's first target.
    [Fact]
    public void ContinueAfterTheBossChangesSector() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        // Target 3 is the sector's boss.
        WantedProcess process = Play.SkipTo(3);
        Play.WinBattle(s);
        s.Do("click CancelButton", "wait 1", "click Confirm", "wait 2", "click Continue", "wait 1", "click Confirm", "wait 2");
        string screen = s.Do("screen WantedProcessChangePanel(Clone)");
        Assert.Contains("[WantedProcessChangePanel]", screen);
        // One Danger line per target of the next sector.
        Assert.Equal(4, screen.Split('\n').Count(l => l.Contains("Danger \"")));
        Assert.Equal(0, process.wantedPhases.currentBigPhase);

        s.Do("click Next", "wait 10");
        Assert.Equal(1, process.wantedPhases.currentBigPhase);
        Assert.Equal(0, process.wantedPhases.currentSmallPhase);
        Assert.Equal(21, process.currentWanted.phase);
        Assert.Contains("[WantedPanel]", s.Do("screen"));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // A run won against its first target, its rewards left behind, and the map open on three one-option events:
    // Event0 and Event1 cost a day, Event2 two (the events are drawn at random; the test fixes them).
    // With DayDreamer but too few coins for the missing days, an event dearer than the days left says so and does not start.
    [Fact]
    public void DearEventWithTooFewCoinsSaysNotEnoughDays() => Isolated.Run(() =>
    {
        using var s = new Session();
        WantedProcess process = OpenMap(s, 1);
        Singleton<ShipDatasManager>.Instance().currentPilotData.AddTalent(50102);
        // Spends every coin, leaving 0, so not even one day can be bought.
        process.CostCoin(process.starCoin);
        Assert.Contains("TitleText \"Not enough days\"", s.Do("click Event2", "wait 1", "screen"));
        Assert.Equal(1, process.currentDays);
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
    });

    /// <summary>
    /// The event group is swapped in before the win, because the map is built from
    /// currentWanted.eventGroup.
    /// </summary>
    private static WantedProcess OpenMap(Session s, int days)
    {
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        // Each item takes an event id and its cost in days as its first two arguments.
        EventGroup group = new EventGroup { days = days };
        group.events.Add(new EventGroupItem(1120, 1, false, 0));
        group.events.Add(new EventGroupItem(1380, 1, false, 0));
        group.events.Add(new EventGroupItem(1160, 2, false, 0));
        process.currentWanted.eventGroup = group;
        Play.WinBattle(s);
        // CancelButton leaves the rewards; Confirm agrees to leave them.
        s.Do("click CancelButton", "wait 1", "click Confirm", "wait 2");
        return process;
    }
}
