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
        StartRun(s);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        int coins = process.starCoin;
        int reward = process.currentWanted.rewardStarCoin;
        WinBattle(s);
        string screen = s.Do("screen BountyPanel(Clone)");
        Assert.Contains("[BountyCoinCell]", screen);
        Assert.Contains("Des \"" + process.currentWanted.rewardStarCoin + " star coins\"", screen);
        Assert.Contains("[BountyChoiceCell]", screen);
        List<UnitData> offered = process.currentWanted.unitChoiceIDs.ToList();

        screen = s.Do("click BountyCell(Clone)", "wait 1", "screen ChoicePanel(Clone)");
        Assert.Equal(offered.Count, screen.Split('\n').Count(l => l.Contains("UnitCell(Clone)")));
        s.Do("click UnitCell(Clone)/Image", "wait 1");
        ItemUnit taken = Singleton<ItemManager>.Instance().itemUnits.Single();
        Assert.Contains(offered, u => u.id == taken.unitData.id);
        Assert.Empty(process.currentWanted.unitChoiceIDs);
        Assert.All(offered, u => Assert.Contains(process.shipUnitPool, d => d.ID == u.id));
        Assert.DoesNotContain("[BountyChoiceCell]", s.Do("screen BountyPanel(Clone)"));

        s.Do("click BountyCell(Clone)", "wait 2");
        Assert.Equal(coins + reward, process.starCoin);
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
        StartRun(s);
        WinBattle(s);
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
        StartRun(s);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        int coins = process.starCoin;
        process.currentWanted.AddExtraEventItem(990);
        WinBattle(s);
        s.Do("click CancelButton", "wait 1", "click Cancel", "wait 1");
        Assert.Equal(3, Singleton<UIManager>.Instance().GetPanel<BountyPanel>(FilePath.bountyPanel).bountyCells.Count);

        string screen = s.Do("click CancelButton", "wait 1", "click Confirm", "wait 1", "screen BountyPanel(Clone)");
        Assert.Contains("[BountyEventCell]", screen);
        Assert.DoesNotContain("[BountyCoinCell]", screen);
        Assert.DoesNotContain("[BountyChoiceCell]", screen);
        Assert.Contains("CancelButton (button, disabled)", screen);
        Assert.Equal(coins, process.starCoin);
        Assert.Empty(Singleton<ItemManager>.Instance().itemUnits);

        s.Do("click BountyCell(Clone)", "wait 1");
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
        StartRun(s);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        process.wantedPhases.AddCurrentPhase();
        process.wantedPhases.AddCurrentPhase();
        Singleton<WantedManager>.Instance().SetWanted();
        SwapTreasures(process.currentWanted.treasureChoiceIDs, 607, 803, 1006);
        List<int> offered = process.currentWanted.treasureChoiceIDs.ToList();
        WinBattle(s);
        Assert.Contains("[BountyTreasureChoiceCell]", s.Do("screen BountyPanel(Clone)"));

        s.Do("click BountyCell(Clone)", "wait 1", "click ItemTreasureCell(Clone)/Image", "wait 1");
        int kept = Singleton<ItemManager>.Instance().treasures.Single().treasureID;
        Assert.Contains(kept, offered);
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
        StartRun(s);
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        for (int i = 0; i < 3; i++)
        {
            process.wantedPhases.AddCurrentPhase();
        }
        Singleton<WantedManager>.Instance().SetWanted();
        SwapTreasures(process.currentWanted.treasureIDs, 1006);
        PlayerShipData ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        ship.currentHP = 1;
        WinBattle(s);
        Assert.Equal(new[] { "BountyCoinCell", "BountyRestoreCell", "BountyTreasureCell", "BountyChoiceCell" },
            Singleton<UIManager>.Instance().GetPanel<BountyPanel>(FilePath.bountyPanel).bountyCells.Select(c => c.GetType().Name));

        s.Do("click BountyCell(Clone)", "wait 1", "click UnitCell(Clone)/Image", "wait 1", "click BountyCell(Clone)", "wait 1");
        Assert.Equal(1006, Singleton<ItemManager>.Instance().treasures.Single().treasureID);
        Assert.Equal(1, ship.currentHP);
        s.Do("click BountyCell(Clone)", "wait 1");
        Assert.Equal(ship.maxHP, ship.currentHP);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // The treasures drawn are random and some act on pickup (panels, more rewards): the test swaps in ones that only act
    // in battle, taking them out of the pool as the draw does and putting the drawn ones back.
    private static void SwapTreasures(List<int> drawn, params int[] ids)
    {
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        drawn.ForEach(process.AddTreasurePool);
        drawn.Clear();
        foreach (int id in ids)
        {
            process.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(id));
            drawn.Add(id);
        }
    }

    // A profile in slot 0 with every tutorial over (as LauncherPanel.PlayerGroundStart marks them), and a run with ship 7
    // up to the bounty board. Of the three pilots a new profile draws from, the one whose talent leaves coins and days alone.
    public static void StartRun(Session s)
    {
        s.Do("wait 6", "click \"New Game\"", "click Slot0", "wait 1");
        foreach (Tutorial tutorial in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().tutorials)
        {
            tutorial.isOver = true;
        }
        s.Do("click Continue", "wait 2", "click Confirm", "click ShipButton0", "wait 1");
        int pilot = Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.FindIndex(p => p.ID == 10002);
        s.Do("click PilotPanel" + pilot + "/PilotSelect", "wait 1", "click Start", "wait 10");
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
        Singleton<SaveManager>.Instance().Save();
        ui.ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);
        manager.ShowRewardPanel((EnemyType)wanted.enemyData.EnemyType);
        s.Do("wait 1");
    }
}
