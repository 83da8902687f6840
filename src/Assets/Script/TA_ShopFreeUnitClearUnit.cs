/*
 * On entering a shop, removes all items through ItemManager. On each shop refresh, marks every
 * listed item free. On process init, removes treasure 3027 from the pool.
 */
using UnityEngine;

public class TA_ShopFreeUnitClearUnit : TalentSkill, IRefreshShop, IEnteredShop, IProcessInited
{
    public void OnEnteredShop()
    {
        Singleton<ItemManager>.Instance().RemoveAllItems();
    }

    public void OnRefreshShop()
    {
        var shopPanel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
        // With the shop panel closed, the refresh does nothing and does not blink.
        if (shopPanel == null)
        {
            return;
        }
        foreach (var item in shopPanel.itemUnits)
        {
            item.price.free = true;
        }
        Blink();
    }

    public void OnProcessInited()
    {
        Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(Tool.Database.DataTreasureManager.Instance().GetDataByID(3027));
    }
}
