/*
 * When this treasure itself is added, gives an AddPowerAdded refit to every cannon item in the
 * inventory and refreshes the inventory panel if it is open. Each equipped unit whose data Type is
 * 1 also gets the refit and is then re-equipped.
 */
using UnityEngine;

public class TS_AllCannonAdded : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            var cannons = Singleton<ItemManager>.Instance().itemCannons;
            foreach (var item in cannons)
            {
                item.unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
            }

            var panel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
            if (panel != null)
            {
                // The panel refresh comes after the inventory refits, so it shows the updated
                // cannons.
                panel.RefreshCannonInventory();
            }

            // Equipped units are a separate list from the inventory items, so they are updated in
            // a second pass.
            var list = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells();
            foreach (var item in list)
            {
                if (item.unitData.GetData().Type == 1)
                {
                    item.unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
                    // The refit is added before re-equipping, so the re-equip call receives
                    // unitData that already carries it.
                    item.EquipShipUnit(item.unitData, true);
                }
            }
        }
    }
}
