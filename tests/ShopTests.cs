using System.Collections.Generic;
using System.Linq;
using Xunit;

// The shop (OC_Shop* -> ShopPanel): units and treasures bought for their price, refreshes, leaving back to the event.
public class ShopTests
{
    // 2091 "Trading Post", Trade: a unit and a treasure are bought, the coins fall by their prices, the cells show them
    // sold; CloseButton leaves the shop and ends the event.
    [Fact]
    public void ShopSellsAUnitAndATreasure() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        // no treasure whose gain opens a dialog over the shop (an upgrade, a talent choice)
        Singleton<WantedManager>.Instance().wantedProcess.treasurePool.RemoveAll(d => d.SkillPath.EndsWith("TS_UpgradeTool") || d.SkillPath.EndsWith("TS_GetRandomTalent"));
        // 100 coins are enough for both purchases below.
        ShopPanel shop = OpenShop(s, 2091, 100);
        ShopItemUnit unit = (ShopItemUnit)shop.unitCells[0].item;
        ShopItemTreasure treasure = (ShopItemTreasure)shop.treasureCells[0].item;
        int unitPrice = unit.price.GetPrice(), treasurePrice = treasure.price.GetPrice();
        Assert.Contains("Price \"" + unitPrice + " star coins\"", s.Do("screen UnitCell0"));

        // paid as the shop charges; the treasure's own gain may bring coins
        List<int> costs = new List<int>();
        // Every charge is recorded in order, first the unit's price and then the treasure's.
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.costCoin, costs.Add);
        string screen = s.Do("click UnitCell0/ItemContent/Image", "click TreasureCell0/ItemContent/Image", "wait 1", "screen ShopPanel(Clone)");
        Assert.Equal(new[] { unitPrice, treasurePrice }, costs);
        Assert.Contains(Singleton<ItemManager>.Instance().itemUnits, u => u.unitData.id == unit.unitData.id);
        Assert.Contains(Singleton<ItemManager>.Instance().treasures, t => t.dataTreasure.ID == treasure.dataTreasure.ID);
        // Two cells must read "Sold", one for the unit and one for the treasure.
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("Price \"Sold\"")));

        screen = s.Do("click ShopPanel(Clone)/CloseButton", "wait 1", "screen");
        Assert.DoesNotContain("[ShopPanel]", screen);
        // When the shop is left, the event ends and currentEvent goes back to 0.
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
        Assert.Contains("[WantedPanel]", screen);
        Assert.DoesNotContain("Error:", s.Log);
    });

    // One coin short of the price, the purchase is refused: nothing is taken or added and the item stays on offer.
    [Fact]
    public void PurchaseWithTooFewCoinsIsRefused() => Isolated.Run(() =>
    {
        using var s = new Session();
        ShopPanel shop = OpenShop(s, 2091, 100);
        ShopItemUnit unit = (ShopItemUnit)shop.unitCells[0].item;
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        // The coins are set one short of the unit's price.
        process.SetCoin(unit.price.GetPrice() - 1);
        s.Do("click UnitCell0/ItemContent/Image", "wait 1");
        Assert.Equal(unit.price.GetPrice() - 1, process.starCoin);
        Assert.Empty(Singleton<ItemManager>.Instance().itemUnits);
        // The very same item object stays in the cell, so the stock was not redrawn.
        Assert.Same(unit, shop.unitCells[0].item);
    });

    // No RefreshButton without refreshes; with the refresh treasure (TS_RefreshShop) one refresh draws new stock, then
    // the button is gone.
    [Fact]
    public void RefreshDrawsNewStockWhileRefreshesRemain() => Isolated.Run(() =>
    {
        using var s = new Session();
        OpenShop(s, 2091, 0);
        Assert.DoesNotContain("RefreshButton", s.Do("screen ShopPanel(Clone)"));
        // The shop is closed first so that it is built again with the refresh treasure owned.
        s.Do("click ShopPanel(Clone)/CloseButton", "wait 1");

        Singleton<ItemManager>.Instance().AddTreasure(3026);
        ShopPanel shop = OpenShop(s, 2091, 0);
        // Stock lists unit IDs and then treasure IDs, so any change in the stock or its order
        // shows up as different text.
        string before = Stock(shop);
        Assert.Contains("RefreshButton", s.Do("screen ShopPanel(Clone)"));
        s.Do("click RefreshButton", "wait 1");
        Assert.NotEqual(before, Stock(shop));
        Assert.DoesNotContain("RefreshButton", s.Do("screen ShopPanel(Clone)"));
    });

    // 2094 "HP" shop: a unit costs hull points. With the Theft talent a shop steals instead: leaving while steals remain
    // asks first (Cancel stays); once they are used up the rest shows "No steals left" and Close leaves at once.
    [Fact]
    public void HullShopTakesHpAndStealShopAsksBeforeLeavingSteals() => Isolated.Run(() =>
    {
        using var s = new Session();
        ShopPanel shop = OpenShop(s, 2094, 0);
        ShipData ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        int hp = ship.currentHP, price = ((ShopItemUnit)shop.unitCells[0].item).price.GetPrice();
        Assert.Contains("Price \"" + price + " HP\"", s.Do("screen UnitCell0"));
        s.Do("click UnitCell0/ItemContent/Image", "click ShopPanel(Clone)/CloseButton", "wait 1");
        // The hull drops by exactly the price shown.
        Assert.Equal(hp - price, ship.currentHP);
        Assert.Single(Singleton<ItemManager>.Instance().itemUnits);

        Singleton<ShipDatasManager>.Instance().currentPilotData.AddTalent(50017);
        // The same trading post opens again, and with the Theft talent its prices read "Steal".
        shop = OpenShop(s, 2091, 0);
        int steals = Define.defineValue.talentSteal;
        Assert.Contains("Price \"Steal\"", s.Do("screen UnitCell0"));
        Assert.Contains("[CheckConfirmPanel]", s.Do("click ShopPanel(Clone)/CloseButton", "wait 1", "screen"));
        s.Do("click Cancel", "wait 1");
        Assert.True(shop.show);

        // Each steal uses one cell, starting at UnitCell0. The shop must offer at least
        // talentSteal unit cells.
        for (int i = 0; i < steals; i++)
        {
            s.Do("click UnitCell" + i + "/ItemContent/Image", "wait 1");
        }
        string screen = s.Do("screen ShopPanel(Clone)");
        // The count is the unit bought with HP plus one for each steal.
        Assert.Equal(1 + steals, Singleton<ItemManager>.Instance().itemUnits.Count);
        Assert.Contains("Price \"Stolen\"", screen);
        Assert.Contains("Price \"No steals left\"", screen);
        s.Do("click ShopPanel(Clone)/CloseButton", "wait 1");
        Assert.False(shop.show);
        Assert.Equal(0, Singleton<WantedManager>.Instance().eventProcess.currentEvent);
    });

    // A run (started once) with the given coins (0 keeps them), then the event's first option: its shop.
    private static ShopPanel OpenShop(Session s, int eventID, int coins)
    {
        // The run is started only on the first call. Later calls keep it, along with everything
        // bought or added so far.
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            Play.StartRun(s, Play.PlainPilot);
        }
        if (coins > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.SetCoin(coins);
        }
        // Option 0 is the event's first option, the one that opens the shop.
        Play.Event(s, eventID, 0);
        return Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
    }

    private static string Stock(ShopPanel shop)
    {
        return string.Join(",", shop.itemUnits.Select(u => u.unitData.id).Concat(shop.itemTreasures.Select(t => t.dataTreasure.ID)));
    }
}
