using UnityEngine;

public class TA_UpgradeCenter : TalentSkill, IBattleStartPreBefore, IRangeEffectCell, IRangeEffectErrorCell
{
    public void OnBattleStartPreBefore()
    {
        var list = GetShipSupportsByLine(1);
        foreach (var item in list)
        {
            if (UnitData.CheckUpgradeable(item.unitData))
            {
                ((PlayerShipController)shipController).UpgradeUnit(item.unitData, item.coor);
                // Blink runs once for each upgraded unit, so a line with no upgradeable support
                // does not blink.
                Blink();
            }
        }
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        var list = GetShipCellsByLine(1);
        foreach (var item in list)
        {
            if (item.shipUnitController != null
                && item.shipUnitController.shipUnitTag == ShipUnitTag.Support
                && UnitData.CheckUpgradeable(item.shipUnitController.unitData))
            {
                action.Invoke(item);
            }
        }
    }

    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        var list = GetShipCellsByLine(1);

        foreach (var item in list)
        {
            // This is the exact complement of OnRangeEffectCell. A cell is an error cell when it
            // is empty, holds a non-support unit, or holds a support unit that cannot be upgraded.
            if (item.shipUnitController == null
                || (item.shipUnitController != null
                && (item.shipUnitController.shipUnitTag != ShipUnitTag.Support
                || (item.shipUnitController != null
                && !UnitData.CheckUpgradeable(item.shipUnitController.unitData)))))
            {
                action.Invoke(item);
            }
        }
    }
}
