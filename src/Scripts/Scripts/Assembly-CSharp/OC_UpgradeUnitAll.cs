/*
 * Raises every equipped unit on the current ship, and every held unit item, by one level, with no
 * check.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeUnitAll : OptionContent
{
    public override void Do()
    {
        foreach(ShipCell shipCell in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
		{
            shipCell.unitData.LvUp();

            // The levelled unit is equipped back into its own cell.
            shipCell.EquipShipUnit(shipCell.unitData, true);
        }

        foreach(ItemUnit itemUnit in Singleton<ItemManager>.Instance().itemUnits)
		{
            itemUnit.LvUp();
        }
    }
}
