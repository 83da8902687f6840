using System.Collections.Generic;
using System.Linq;
using Xunit;

// Encounter events (EncounterEvent.Event -> EncounterEventPanel): options built from DataEncounterEvents, chosen with a
// click, jumping on, ending the event, or hanging it up while a dialog is open.
public class EventsTests
{
    // 2106 "Distress Signal": Investigate jumps to 2107 "Escape Pod"; its Reward pays 8 coins and ends the event, and the
    // board comes back.
    [Fact]
    public void EventJumpsToItsFollowUpAndEnds() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        int coins = process.starCoin;
        EncounterEvent.Event(2106);
        Assert.Contains("HeadText \"Distress Signal\"", s.Do("wait 1", "screen EncounterEventPanel(Clone)"));
        Assert.DoesNotContain("[WantedPanel]", s.Do("screen"));

        string screen = s.Do("click Option0", "wait 1", "screen EncounterEventPanel(Clone)");
        Assert.Contains("HeadText \"Escape Pod\"", screen);
        Assert.Contains("Accept 8 star coins.", screen);
        Assert.Equal(2107, Singleton<WantedManager>.Instance().eventProcess.currentEvent);

        screen = s.Do("click Option1", "wait 1", "screen");
        Assert.True(process.starCoin >= coins + 8);
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.DoesNotContain("[EncounterEventPanel]", screen);
        Assert.Contains("[WantedPanel]", screen);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // 2023 "Cloning Bay", Clone: the event hangs up behind the unit selection. Closing the dialog asks first (Cancel
    // keeps it open); confirmed, it takes the option's cancel jump back to 2023; choosing again, a unit put in the slot and Over clone it and end the event.
    [Fact]
    public void UnitSelectionHangsTheEventUpUntilItCloses() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        Singleton<ItemManager>.Instance().AddItem(11001, 1);
        Play.Event(s, 2023, 0);
        string screen = s.Do("screen");
        Assert.Contains("[SelectUnitPanel]", screen);
        Assert.DoesNotContain("[EncounterEventPanel]", screen);
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentOption);

        s.Do("click SelectUnitPanel(Clone)/CloseButton", "wait 1");
        Assert.Equal("", s.Do("click Cancel", "wait 1").Trim());
        Assert.Contains("[SelectUnitPanel]", s.Do("screen"));
        screen = s.Do("click SelectUnitPanel(Clone)/CloseButton", "wait 1", "click Confirm", "wait 1", "screen");
        Assert.Contains("HeadText \"Cloning Bay\"", screen);
        Assert.DoesNotContain("[SelectUnitPanel]", screen);
        Assert.Single(Singleton<ItemManager>.Instance().itemUnits);

        s.Do("click Option0", "wait 1", "click UnitCell(Clone)/Image", "click UnitSelectSlot0", "click OverButton", "wait 1");
        Assert.Equal(new[] { 11001, 11001 }, Singleton<ItemManager>.Instance().itemUnits.Select(u => u.unitData.id));
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.DoesNotContain("[SelectUnitPanel]", s.Do("screen"));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // 2001 "Floating Market": paying 15 coins cannot be chosen with 14 (the click does nothing); with 15 the same option
    // runs both its groups, the payment and a treasure (whose own gain may bring coins or treasures).
    [Fact]
    public void OptionWhoseCheckFailsCannotBeChosen() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        process.SetCoin(14);
        Play.Event(s, 2001, 0);
        Assert.Equal(14, process.starCoin);
        Assert.Equal(2001, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.Contains("[EncounterEventPanel]", s.Do("screen"));

        process.AddCoin(1);
        int treasures = Singleton<ItemManager>.Instance().treasures.Count;
        List<int> costs = new List<int>();
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.costCoin, costs.Add);
        Play.Event(s, 2001, 0);
        Assert.Equal(new[] { 15 }, costs);
        Assert.True(Singleton<ItemManager>.Instance().treasures.Count > treasures);
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
    });

    // 2002 "Smuggler's Wager": the bet's two contents share a group at 50/50, so each choice either doubles the coins or
    // takes them all, never both (the pilot's talents may add to a gain); over a few bets both happen.
    [Fact]
    public void OneContentOfAGroupIsDrawnByWeight() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        bool doubled = false, lost = false;
        for (int i = 0; i < 30 && !(doubled && lost); i++)
        {
            process.AddCoin(5);
            int coins = process.starCoin;
            EncounterEvent.Event(2002);
            s.Do("wait 0.5", "click Option0", "wait 0.5");
            Assert.True(process.starCoin >= 2 * coins || process.starCoin == 0, coins + " -> " + process.starCoin);
            doubled |= process.starCoin >= 2 * coins;
            lost |= process.starCoin == 0;
        }
        Assert.True(doubled && lost);
    });

    // An event hung up behind its dialog is saved with its option: after a restart, Continue opens the event again and
    // re-chooses that option, whose dialog then finishes it.
    [Fact]
    public void HungUpEventResumesAfterARestart() => Play.Starts(HangUp, Resume);

    private static void HangUp(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.StartRun(s, Play.PlainPilot);
        Play.WinBattle(s);
        Singleton<ItemManager>.Instance().AddItem(11001, 1);
        Play.Event(s, 2023, 0);
        Assert.Contains("[SelectUnitPanel]", s.Do("screen"));
    }

    private static void Resume(string dataPath)
    {
        using var s = new Session(dataPath);
        Play.ContinueRun(s);
        string screen = s.Do("screen");
        Assert.Equal(2023, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.Contains("[SelectUnitPanel]", screen);
        s.Do("click UnitCell(Clone)/Image", "click UnitSelectSlot0", "click OverButton", "wait 1");
        Assert.Equal(2, Singleton<ItemManager>.Instance().itemUnits.Count);
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.DoesNotContain("Error:", s.Log);
    }

    // 2072 "Appraiser", Appraise: only a unit with exactly 3 slots is paid for (6 coins, then the bonus of 2073); any
    // other unit is noted down (2074) and paid nothing.
    [Fact]
    public void AppraiserPaysOnlyForAUnitWithExactlyThreeSlots() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        Singleton<ItemManager>.Instance().AddItem(11001, 2);
        int coins = process.starCoin;
        Play.Event(s, 2072, 0);
        s.Do("click UnitCell(Clone)/Image", "click UnitSelectSlot0", "click OverButton", "wait 1");
        Assert.Equal(2074, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.Equal(coins, process.starCoin);

        s.Do("click Option0", "wait 1");
        Play.Event(s, 2072, 0);
        s.Do("click ShipUnit/11001/Name/UnitCanvas/UnitButton[0]", "click UnitSelectSlot0", "click OverButton", "wait 1");
        Assert.Equal(2073, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.Equal(coins + 6, process.starCoin);
    });

    // 2019 "Overclock Lab", Turbo Cell: for 12 coins every turn draws one power more; the first hand stays as it was.
    [Fact]
    public void TurboCellDrawsOneMorePowerEachTurn() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        int draw = Define.defineValue.powerNumEveryTurn;
        int firstHand = Define.defineValue.powerInitNum;
        Play.Event(s, 2019, 2);
        Play.EnterBattle(s);
        Assert.Equal(firstHand, Singleton<PowerManager>.Instance().GetHandPowersNum());
        Assert.Equal(draw + 1, Singleton<PowerManager>.Instance().powerNumEveryTurn);
    });
}
