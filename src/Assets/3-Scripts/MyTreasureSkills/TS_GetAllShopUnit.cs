/*
 * If the shop panel is open when its own treasure is added, calls GetAllUnit on it at once. The
 * check uses activeInHierarchy, so a panel under an inactive parent is skipped.
 */
using UnityEngine;

/// <summary>
/// 带有该宝物，每次进入商店，售出所有火控。（将商店内所有火控仓设为售罄）
/// </summary>
public class TS_GetAllShopUnit : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure != itemTreasure)
            return;
        ShopPanel shopPanel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
        if(shopPanel != null && shopPanel.gameObject.activeInHierarchy)
        {
            shopPanel.GetAllUnit();
        }
    }
}
