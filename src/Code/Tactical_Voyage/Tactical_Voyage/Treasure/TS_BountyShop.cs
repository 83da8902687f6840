/*
 * When this treasure itself is added, appends a new BountyEventProcess built with 100 to the
 * wanted process's bounty events. If the inventory panel exists, it also refreshes that panel's
 * bounty event panel with the new event.
 */
using UnityEngine;

public class TS_BountyShop : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            BountyEventProcess event1 = new BountyEventProcess(100);

            Singleton<WantedManager>.Instance().wantedProcess.bountyEvents.Add(event1);

            var panel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
            if (panel != null)
            {
                // Only the new event is passed to the refresh, and it is already in the list by
                // this point.
                panel.bountyEventPanel.Refresh(event1);
            }
        }
    }
}
