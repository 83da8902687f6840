/*
 * Upgrades one unit whose id matches args[0]. It searches the held unit items first and then the
 * current ship's grid. Init picks the unit, fills the description placeholder and shows the unit
 * before and after the upgrade. Check fails when no unit was found, and Do upgrades the picked
 * unit.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeUnitByID : OptionContent
{
    private UnitData unitData;
    private UnitData upgradeUnitData;

    public override void OnOptionInit(ref string des)
    {
        // Both fields are reset first, so a failed search makes Check fail instead of reusing a
        // unit from an earlier init.
        unitData = null;
        upgradeUnitData = null;

        foreach (ItemUnit itemUnit in Singleton<ItemManager>.Instance().itemUnits)
        {
            // Each later match overwrites an earlier one, so the last matching item that can level
            // up is kept.
            if(itemUnit.unitData.id == args[0])
            {
                if (itemUnit.unitData.CheckLvUpable())
                {
                    unitData = itemUnit.unitData;
                }
            }
        }

        // This scan runs after the item scan, so an upgradeable unit on the ship replaces any item
        // match. Ship units are tested with UnitData.CheckUpgradeable, whereas items are tested
        // with CheckLvUpable.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.grid.TraversalGridContent((shipCell) =>
        {
            if(shipCell.unitData != null)
            {
                if (shipCell.unitData.id == args[0])
                {
                    if (UnitData.CheckUpgradeable(shipCell.unitData))
                    {
                        unitData = shipCell.unitData;
                    }
                }
            }
        });

        if (unitData == null)
        {
            // With no unit found, the "[order]" placeholder gets the generic "Unit" text.
            des = des.Replace("[" + order + "]", LeanLocalization.GetTranslationText("Unit"));
            return;
        }
        else
        {
            if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
            {
                // upgradeUnitData is filled only when the placeholder was actually replaced.
                upgradeUnitData = UnitData.CloneUp(unitData);
                SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
                SignItemInfo(new ItemUnit(upgradeUnitData, ItemType.ShipUnit));
            }
        }
    }

    public override bool Check()
    {
        if(unitData == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        UnitData.UpgradePlayerUnit(unitData);
    }
}
