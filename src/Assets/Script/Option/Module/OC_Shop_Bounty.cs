/*
 * Opens the shop with bounty banners and ToEventOver as its close callback, then marks the bounty
 * finished. Unit and treasure stock come from RandomTypes using the shop define values, and
 * treasures are filtered by CheckShopTreasure.
 */
using System.Collections.Generic;
using Tool.Database;

public class OC_Shop_Bounty : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/BountyLeft_1", "ShopPanel/Banner/BountyRight_1");
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });
        // SetBountyFinished is called from Do itself, not inside the panel callback and not on
        // close.
        SetBountyFinished();
    }
    //刷新船
    private List<UnitData> GetShipUnits()
    {
        return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2,
            Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null);
    }
    //刷新器物
    private List<DataTreasure> GetTreasures()
    {
        // The treasure list uses the shop's define count and rarity values, with CheckShopTreasure
        // as the filter.
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure);
    }
}
