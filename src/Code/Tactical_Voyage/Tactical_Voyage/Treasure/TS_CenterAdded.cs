/*
 * At battle start, loads args[0] PowerAdded power into each cannon in the ship centre, blinking
 * once per cannon. Range display lists every centre unit, while error cells are centre cells that
 * are empty or hold a non-cannon.
 */
using UnityEngine;

public class TS_CenterAdded : TreasureSkill, IBattleStart, IRangeEffectUnit, IRangeEffectErrorCell
{
    public void OnBattleStart()
    {
        foreach (var item in GetShipCenterUnit())
        {
            if (item.shipUnitTag == ShipUnitTag.Cannon)
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
                Blink();
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // Unlike OnBattleStart, this lists all centre units rather than just cannons. A non-cannon
        // centre unit is therefore both in range and on an error cell.
        foreach (var item in GetShipCenterUnit())
        {
            action.Invoke(item);
        }
    }

    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        foreach (var item in GetShipCenterCell())
        {
            if (item.shipUnitController == null || item.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            {
                action.Invoke(item);
            }
        }
    }
}
