using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using Xunit;

// After a won battle: the bounty panel's rewards (coins, choices of units and treasures, treasures, repairs), taken one
// click each, skipped, or left behind with Cancel.
public class RewardsTests
{
    // The first target pays coins and a choice of units: the unit picked goes to the inventory, the offered ones back to
    // the pool, the coins to the purse; the last reward taken closes the panel and opens the vacation map.
    [Fact]
    public void CoinsAndAChosenUnitAreTaken() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        int coins = process.starCoin;
        // Captured before the win, because taking the coins zeroes rewardStarCoin.
        int reward = process.currentWanted.rewardStarCoin;
        Play.WinBattle(s);
        string screen = s.Do("screen BountyPanel(Clone)");
        Assert.Contains("[BountyCoinCell]", screen);
        Assert.Contains("Des \"" + process.currentWanted.rewardStarCoin + " star coins\"", screen);
        Assert.Contains("[BountyChoiceCell]", screen);
        // Copied, because picking a unit empties unitChoiceIDs.
        List<UnitData> offered = process.currentWanted.unitChoiceIDs.ToList();

        screen = s.Do("click BountyCell(Clone)", "wait 1", "screen ChoicePanel(Clone)");
        // One UnitCell is shown per offered unit.
        Assert.Equal(offered.Count, screen.Split('\n').Count(l => l.Contains("UnitCell(Clone)")));
        s.Do("click UnitCell(Clone)/Image", "wait 1");
        ItemUnit taken = Singleton<ItemManager>.Instance().itemUnits.Single();
        Assert.Contains(offered, u => u.id == taken.unitData.id);
        Assert.Empty(process.currentWanted.unitChoiceIDs);
        Assert.All(offered, u => Assert.Contains(process.shipUnitPool, d => d.ID == u.id));
        Assert.DoesNotContain("[BountyChoiceCell]", s.Do("screen BountyPanel(Clone)"));

        // With the choice gone, the coin cell is the only one left; taking it closes the panel.
        s.Do("click BountyCell(Clone)", "wait 2");
        Assert.Equal(coins + reward, process.starCoin);
        // The coins can be taken only once: the wanted's reward drops to 0.
        Assert.Equal(0, process.currentWanted.rewardStarCoin);
        Assert.True(process.currentWanted.bountyOver);
        Assert.Contains("[VacationEventPanel]", s.Do("screen"));
        Assert.DoesNotContain("BountyPanel(Clone)", s.Do("screen"));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // The choice's CloseButton skips it for now: nothing is taken and the choice stays on the panel.
    [Fact]
    public void SkippedChoiceStays() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        Play.WinBattle(s);
        Wanted wanted = Singleton<WantedManager>.Instance().wantedProcess.currentWanted;
        int offered = wanted.unitChoiceIDs.Count;
        s.Do("click BountyCell(Clone)", "wait 1", "click CloseButton", "wait 1");
        Assert.Empty(Singleton<ItemManager>.Instance().itemUnits);
        Assert.Equal(offered, wanted.unitChoiceIDs.Count);
        Assert.Contains("[BountyChoiceCell]", s.Do("screen BountyPanel(Clone)"));
    });

    // Cancel asks first; confirmed, it drops every reward but the event ones, which stay until taken: the event starts,
    // and once it is over the empty panel closes and the map opens.
    [Fact]
    public void CancelDropsAllButEventRewards() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        int coins = process.starCoin;
        // The event reward is added before the win, so the panel offers it among the others.
        process.currentWanted.AddExtraEventItem(990);
        Play.WinBattle(s);
        s.Do("click CancelButton", "wait 1", "click Cancel", "wait 1");
        // Declining keeps all three cells: coins, choice and event.
        Assert.Equal(3, Singleton<UIManager>.Instance().GetPanel<BountyPanel>(FilePath.bountyPanel).bountyCells.Count);

        string screen = s.Do("click CancelButton", "wait 1", "click Confirm", "wait 1", "screen BountyPanel(Clone)");
        Assert.Contains("[BountyEventCell]", screen);
        Assert.DoesNotContain("[BountyCoinCell]", screen);
        Assert.DoesNotContain("[BountyChoiceCell]", screen);
        // Cancel is disabled once only event rewards remain.
        Assert.Contains("CancelButton (button, disabled)", screen);
        Assert.Equal(coins, process.starCoin);
        Assert.Empty(Singleton<ItemManager>.Instance().itemUnits);

        s.Do("click BountyCell(Clone)", "wait 1");
        // Taking the event cell starts the event, but the bounty is not over until the event is.
        Assert.Equal(990, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.False(process.currentWanted.bountyOver);
        s.Do("click Option1", "wait 2");
        Assert.True(process.currentWanted.bountyOver);
        Assert.Contains("[VacationEventPanel]", s.Do("screen"));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // The elite pays a choice of treasures: the one picked is kept, the others go back to the pool.
    [Fact]
    public void ChosenTreasureIsTaken() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Play.SkipTo(2);
        // The elite's drawn choice becomes 607, 803 and 1006.
        SwapTreasures(process.currentWanted.treasureChoiceIDs, 607, 803, 1006);
        List<int> offered = process.currentWanted.treasureChoiceIDs.ToList();
        Play.WinBattle(s);
        Assert.Contains("[BountyTreasureChoiceCell]", s.Do("screen BountyPanel(Clone)"));

        s.Do("click BountyCell(Clone)", "wait 1", "click ItemTreasureCell(Clone)/Image", "wait 1");
        int kept = Singleton<ItemManager>.Instance().treasures.Single().treasureID;
        Assert.Contains(kept, offered);
        // Every offered treasure except the kept one is back in the pool.
        Assert.All(offered.Where(id => id != kept), id => Assert.Contains(process.treasurePool, d => d.ID == id));
        Assert.Empty(process.currentWanted.treasureChoiceIDs);
        Assert.DoesNotContain("[BountyTreasureChoiceCell]", s.Do("screen BountyPanel(Clone)"));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // The sector's boss pays coins, a full repair, a treasure and a choice of units, taken from the last cell up.
    [Fact]
    public void BossTreasureAndRepairAreTaken() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        WantedProcess process = Play.SkipTo(3);
        // The boss's one treasure becomes 1006.
        SwapTreasures(process.currentWanted.treasureIDs, 1006);
        PlayerShipData ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        // At 1 HP the full repair shows as a change.
        ship.currentHP = 1;
        Play.WinBattle(s);
        Assert.Equal(new[] { "BountyCoinCell", "BountyRestoreCell", "BountyTreasureCell", "BountyChoiceCell" },
            Singleton<UIManager>.Instance().GetPanel<BountyPanel>(FilePath.bountyPanel).bountyCells.Select(c => c.GetType().Name));

        // The choice is taken first, then the treasure; the repair cell has not been clicked yet.
        s.Do("click BountyCell(Clone)", "wait 1", "click UnitCell(Clone)/Image", "wait 1", "click BountyCell(Clone)", "wait 1");
        Assert.Equal(1006, Singleton<ItemManager>.Instance().treasures.Single().treasureID);
        Assert.Equal(1, ship.currentHP);
        s.Do("click BountyCell(Clone)", "wait 1");
        Assert.Equal(ship.maxHP, ship.currentHP);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // The treasures drawn are random and some act on pickup (panels, more rewards): the test swaps in ones that only act
    // in battle, taking them out of the pool as the draw does and putting the drawn ones back.
    // A choice of two from one unit offered ends once its only cell is taken: the caller hears of it.
    [Fact]
    public void ChoiceEndsWhenItsLastCellIsTaken() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s);
        bool? ended = null;
        // Two picks are asked for but only one unit is offered; the callback gets true once that
        // one is taken.
        Singleton<WantedManager>.Instance().ShowChioces(new List<UnitData> { new UnitData(11001, 1) }, 2, null, chosen => ended = chosen);
        s.Do("wait 1", "click UnitCell(Clone)/Image", "wait 1");
        Assert.Single(Singleton<ItemManager>.Instance().itemUnits);
        Assert.True(ended);
    });

    /// <summary>
    /// The list is changed in place, so the wanted's own list ends up holding the given IDs.
    /// </summary>
    private static void SwapTreasures(List<int> drawn, params int[] ids)
    {
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        // The drawn treasures go back into the pool before the given ones are taken out.
        drawn.ForEach(process.AddTreasurePool);
        drawn.Clear();
        foreach (int id in ids)
        {
            process.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(id));
            drawn.Add(id);
        }
    }
}
