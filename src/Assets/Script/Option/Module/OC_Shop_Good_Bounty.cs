/*
 * Opens the same bounty-bannered shop, but does not mark the bounty finished. Its stock lists hold
 * two fewer units and treasures than the define counts, and pass 0, 0, 100 in place of the three
 * rarity values.
 */
using System.Collections.Generic;
using Tool.Database;

public class OC_Shop_Good_Bounty : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/BountyLeft_1", "ShopPanel/Banner/BountyRight_1");
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });
    }
    //刷新船
    private List<UnitData> GetShipUnits()
    {
        // With a shopUnitNum of 6, this asks for 4 units, with 0, 0 and 100 in the three rarity
        // positions.
        return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum - 2, 0, 0,
            100, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null);
    }
    //刷新器物
    private List<DataTreasure> GetTreasures()
    {
        // The treasure count is also two under the define value, with the same 0, 0, 100 rarity
        // arguments.
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum - 2, 0, 0, 100, null, CheckShopTreasure);
    }
}
