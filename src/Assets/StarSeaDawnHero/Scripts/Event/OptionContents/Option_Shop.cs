/*
 * Four shop option contents follow the same flow. Do flags the option as hung up, opens the shop
 * panel on the middle UI layer and, once it loads, initialises it with this class's unit and
 * treasure generator methods and ToEventOver, then hides the item tips panel without destroying
 * it. The panel receives the generators as delegates rather than ready lists, so RandomTypes rolls
 * the stock whenever the panel invokes them. The classes differ only in the counts, rarity
 * arguments, upgrade rate, unit tag, the fourth Init number and the banner paths they pass.
 */
using Tool.Database;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 没有稀有的商店事件内容控制
/// </summary>
public class OC_Shop_NoRare1 : OptionContent
{
    public override void Do()
    {
        // The flag is set before the panel opens, and ToEventOver is handed to the panel rather
        // than called here.
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver,0,0,0.5f);

            // This runs inside the load callback, so the tips panel is hidden only after the shop
            // panel exists.
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        }, false);
    }

    private List<UnitData> GetShipUnits()
    {
        // The first rarity argument is zeroed here, while the second and third come from config;
        // the treasure roll below follows the same pattern.
        return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum, 0, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit);
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, 0, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure);
    }
}
/// <summary>
///Rare3商店
/// </summary>
public class OC_Shop_Rare3 : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver,0,0,0.5f,leftBanner: "ShopPanel/Banner/RareLeft_1",rightBanner: "ShopPanel/Banner/RareRight_1");

            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        }, false);
    }

    private List<UnitData> GetShipUnits()
    {
        // Requests two fewer units than the standard shop and passes 0, 0, 100 in the three rarity
        // slots, so all weight sits in the third; for example, a shopUnitNum of 6 becomes a
        // request for 4.
        return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum - 2, 0,0,100, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit);
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum - 2, 0,0,100, null, CheckShopTreasure);
    }
}
/// <summary>
/// Supoort
/// </summary>
public class OC_Shop_Support : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
        {
            // Unlike the other shops, it passes 2 as the fourth Init argument and uses its own
            // banner pair.
            panel.Init(GetShipUnits, GetTreasures, ToEventOver, 2,0,0.5f, leftBanner: "ShopPanel/Banner/OffLeft_1", rightBanner: "ShopPanel/Banner/OffRight_1");

            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        }, false);
    }

    private List<UnitData> GetShipUnits()
    {
        // Filters ship units by the Support tag, where the other shops pass NoLimit.
        return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.Support);
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure);
    }
}

/// <summary>
/// upgrade
/// </summary>
public class OC_Shop_Upgraded : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (ShopPanel panel) =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver,0,0,0.5f);

            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

        }, false);
    }

    private List<UnitData> GetShipUnits()
    {
        // Passes a fixed upgrade rate of 1 instead of the configured shopUpgradeRate used by the
        // other shops.
        return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, 1f, ShipUnitTag.NoLimit);
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure);
    }
}
