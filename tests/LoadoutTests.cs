using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The ship's loadout outside battle (InventoryPanel and ShipRefitController): units dragged from the hold onto ship cells,
// between cells and back, within the ship's load limit. Ship 7 starts with 11001 at (2,0) and (2,1) and 11801 at (1,1):
// load 5 of 6 (a cannon weighs 2, a support 1). Cells and units are named by hierarchy order ("Cell/Button[0]" is the
// empty cell (0,0)); a unit is named after its data ("11001/Name/...").
public class LoadoutTests
{
    private const string Cannon = "CannonLayout/UnitCell/Image", Support = "SupportLayout/UnitCell/Image";

    // Two units equipped (a support on an empty cell, a cannon in place of 11001, which goes to the hold), two ship units
    // swapped, one dropped back on the hold; the saved ship and item.json say the same.
    [Fact]
    public void UnitsAreEquippedSwappedAndUnequipped() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        Singleton<ItemManager>.Instance().AddItem(11801, 1);
        Singleton<ItemManager>.Instance().AddItem(11005, 1);
        Assert.Contains("LoadLimit \"Load 6/6\"", s.Do("wait 1", "drag " + Support + " Cell/Button[0]", "screen InventoryPanel"));
        s.Do("drag " + Cannon + " 11001/Name/UnitCanvas/UnitButton[0]");
        Assert.Equal(new[] { "(0, 0) 11801", "(1, 1) 11801", "(2, 0) 11005", "(2, 1) 11001" }, Cells(Ship()));
        Assert.Equal(new[] { 11001 }, Singleton<ItemManager>.Instance().itemUnits.Select(u => u.unitData.id));

        s.Do("drag 11005/Name/UnitCanvas/UnitButton 11801/Name/UnitCanvas/UnitButton[0]");
        Assert.Equal(new[] { "(0, 0) 11801", "(1, 1) 11005", "(2, 0) 11801", "(2, 1) 11001" }, Cells(Ship()));
        string screen = s.Do("drag 11005/Name/UnitCanvas/UnitButton Bag", "screen InventoryPanel");
        Assert.Equal(new[] { "(0, 0) 11801", "(2, 0) 11801", "(2, 1) 11001" }, Cells(Ship()));
        Assert.Contains("LoadLimit \"Load 4/6\"", screen);

        Singleton<SaveManager>.Instance().Save();
        Assert.Equal(new[] { "(0, 0) 11801", "(2, 0) 11801", "(2, 1) 11001" }, Cells(Singleton<JsonManager>.Instance().LoadData<PlayerShipData>(0, "ship")));
        Assert.Equal(new[] { 11001, 11005 }, Singleton<JsonManager>.Instance().LoadData<List<ItemUnit>>(0, "item").Select(u => u.unitData.id).OrderBy(id => id));
        Assert.DoesNotContain("Error:", s.Log);
    });

    // With the ship at 6 of 6 a cannon (2) is refused on an empty cell and in place of a support (1), with the load
    // warning, which goes after a moment; in place of 11001 (2) it fits, and a cannon lightened by a SubEquiptLimit
    // refit fits in place of the support.
    [Fact]
    public void EquippingBeyondTheLoadLimitIsRefused() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        Singleton<ItemManager>.Instance().AddItem(11801, 1);
        s.Do("wait 1", "drag " + Support + " Cell/Button[0]");
        Singleton<ItemManager>.Instance().AddItem(11005, 1);
        string[] full = Cells(Ship());

        s.Do("drag " + Cannon + " Cell/Button[0]", "drag " + Cannon + " 11801/Name/UnitCanvas/UnitButton[0]");
        Assert.Equal(full, Cells(Ship()));
        Assert.Equal(11005, Singleton<ItemManager>.Instance().itemUnits.Single().unitData.id);
        Assert.True(Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel).loadLimitError.activeSelf);
        Assert.Contains("Too heavy", s.Do("screen TipsPanelBasePanel"));
        s.Do("wait 3");
        Assert.False(Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel).loadLimitError.activeSelf);

        UnitData light = new UnitData(11005);
        light.CloneSlotRefitsAndAdd(new List<int> { (int)SlotRefitType.SubEquiptLimit });
        Singleton<ItemManager>.Instance().AddItem(light);
        s.Do("drag " + Cannon + "[1] 11801/Name/UnitCanvas/UnitButton[0]");
        Assert.Same(light, Ship().grid.GetContent(1, 1).unitData);
        s.Do("drag " + Cannon + " 11001/Name/UnitCanvas/UnitButton[0]");
        Assert.Equal(11005, Ship().grid.GetContent(2, 0).unitData.id);
        Assert.Equal(6, Ship().GetShipUnitsEquiptLimits());
    });

    // Six cannons in the hold make two pages (the sixth turns to page 2); the upgrade preview closes and opens, and while
    // open a picked unit shows its Lv2.
    [Fact]
    public void HoldPagesAndUpgradePreview() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        for (int i = 0; i < 6; i++)
        {
            Singleton<ItemManager>.Instance().AddItem(11005, 1);
        }
        InventoryPanel inventory = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        Assert.Contains("CannonPageText \"2/2\"", s.Do("wait 1", "screen InventoryPanel"));
        Assert.Single(inventory.cannonCells, c => c.gameObject.activeSelf);
        Assert.Contains("CannonPageText \"1/2\"", s.Do("click CannonLeft", "screen InventoryPanel"));
        Assert.Equal(5, inventory.cannonCells.Count(c => c.gameObject.activeSelf));

        s.Do("click CloseButton", "wait 1");
        Assert.False(inventory.upgradeSlot.activeSelf);
        s.Do("click OpenButton", "wait 1", "click " + Cannon, "wait 1");
        Assert.True(inventory.upgradeInfo.activeSelf);
        Assert.Equal(2, inventory.upgradeShowCell.unitData.lv);
        Assert.Contains("NameText \"Twin Cannon\"", s.Do("screen UpgradeItemTips"));
    });

    // CorePanel's ResetPoint (shown by TA_Resetpoint) redraws the cores for 2 coins, keeping their count and sum;
    // cores that no other draw can give (all at 9) cost nothing and stay; without 2 coins it changes nothing.
    [Fact]
    public void CoreResetCostsTwoCoins() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        Define.defineValue.resetPoint = true;
        Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel).corePanel.RefreshResetPoint();
        WantedProcess process = Singleton<WantedManager>.Instance().wantedProcess;
        List<int> before = Powers();
        s.Do("click ResetPoint", "wait 1");
        Assert.Equal(10, process.starCoin);
        Assert.NotEqual(before, Powers());
        Assert.Equal((before.Count, before.Sum()), (Powers().Count, Powers().Sum()));

        Ship().ClearCore();
        before.ForEach(power => Ship().AddPowerWeight(9));
        List<int> topped = Powers();
        s.Do("click ResetPoint", "wait 1");
        Assert.Equal(10, process.starCoin);
        Assert.Equal(topped, Powers());

        process.CostCoin(9);
        List<int> kept = Powers();
        s.Do("click ResetPoint", "wait 1");
        Assert.Equal(1, process.starCoin);
        Assert.Equal(kept, Powers());
    });

    // A unit under the pointer shows its tips: name, rarity, type, load and an explanation of each keyword it names.
    [Fact]
    public void UnitTipsShowLoadAndKeywords() => Isolated.Run(() =>
    {
        using var s = new Session();
        Play.StartRun(s, Play.PlainPilot);
        Singleton<ItemManager>.Instance().AddItem(12903, 1);
        Singleton<ItemManager>.Instance().AddItem(11005, 1);
        string tips = s.Do("wait 1", "click " + Support, "screen ItemTipsPanel");
        Assert.Contains("NameText \"Stasis Lock\"", tips);
        Assert.Contains("TagText \"Support\"", tips);
        Assert.Contains("Title \"<color=#FFD24A>Sleep</color>\"", tips);
        Assert.Contains("EquiptLimit \"<color=#FF8080>2</color>\"", s.Do("key Cancel", "click " + Cannon, "screen ItemTipsPanel"));
    });

    private static PlayerShipData Ship() => Singleton<ShipDatasManager>.Instance().currentPlayerShipData;

    private static List<int> Powers() => Ship().powerWeights.Select(p => p.power).ToList();

    private static string[] Cells(PlayerShipData ship) => ship.grid.gridArray.Where(c => c.unitData != null).OrderBy(c => c.coor.x).ThenBy(c => c.coor.y).Select(c => c.coor + " " + c.unitData.id).ToArray();
}
