/*
 * Opens the shop for this option and adds up the money spent through buy events; once the total
 * reaches args[0], the option's jump target becomes 2081. Do resets the counters, shows the panel
 * with stock callbacks and Close as its close callback, and registers OnBuy. Close ends the event
 * and unregisters the listener. A static flag keeps the buy listener from being added twice.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine.Events;

/*
 * 消费一定款项奖励商品
 */
public class OC_Shop_2080_1 : OptionContent
{
    private int total;
    private bool get;
    /// <summary>
    /// The flag is static, so it is shared by every instance. Do sets it when adding the listener
    /// and Close clears it.
    /// </summary>
    private static bool listenerLost = false;

    public override void Do()
    {
        total = 0;
        get = false;
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(GetShipUnits, GetTreasures, Close, 0, 0, 0.5f, null, null, ShopPriceType.Normal, null, null);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });

        if (!listenerLost)
        {
            listenerLost = true;
            Singleton<EventCenter>.Instance().AddEventListener<Item, ShopPrice, int>(EventName.buy, OnBuy);
        }
    }

    private void OnBuy(Item item, ShopPrice shopPrice, int cost)
    {
        total += cost;
        // get makes the jump happen only once. With args[0] = 100, buys of 60 and then 50 make the
        // total 110 at the second buy.
        if (total >= args[0] && !get)
        {
            get = true;
            option.jumpID = 2081;
        }
    }

    private void Close()
    {
        ToEventOver();
        // Clearing the flag lets the next Do register the listener again.
        listenerLost = false;
        Singleton<EventCenter>.Instance().RemoveEventListener<Item, ShopPrice, int>(EventName.buy, OnBuy);
    }

    //刷新船
    private List<UnitData> GetShipUnits()
    {
        // Unit stock uses the shop's define counts, rarity values and upgrade rate.
        return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2,
            Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null);
    }
    //刷新器物
    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure);
    }
}
