/*
 * When an exchange passes CheckExchangeHasUnit, the unit in the other cell of the swap is removed
 * and 6 power of the color in args[0] is created. The other cell is whichever of the two is not
 * this unit's current cell. The preview mirrors this with the preview removal and power calls, and
 * the range effect lists every ship unit.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 相邻交换移除邻机体生成args[0]色能量=6
/// </summary>
public class Skill_ExchangeDestroyCreate : ShipUnitSkill, IExchange, IRangeEffectUnit
{
    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (CheckExchangeHasUnit(shipCell_1, shipCell_2))
        {
            ShipCell otherCell = null;
            // If shipCell_1 is this unit's cell, shipCell_2 is taken as the other cell; in every
            // other case shipCell_1 is.
            if (shipCell_1 == shipUnitController.shipCell)
            {
                otherCell = shipCell_2;
            }
            else
            {
                otherCell = shipCell_1;
            }
            if (otherCell != null)
            {
                // Nothing happens if the other cell holds no unit.
                if (otherCell.shipUnitController != null)
                {
                    shipController.RemoveUnit(otherCell.shipUnitController);
                    CreatePower(6, (PowerColor)args[0]);
                    SkillTextFlow();
                }
            }
        }
    }

    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (CheckExchangeHasUnit(shipCell_1, shipCell_2))
        {
            ShipCell otherCell = null;
            if (shipCell_1 == shipUnitController.shipCell)
            {
                otherCell = shipCell_2;
            }
            else
            {
                otherCell = shipCell_1;
            }
            if (otherCell != null)
            {
                if (otherCell.shipUnitController != null)
                {
                    shipController.RemoveUnitPreview(otherCell.shipUnitController);
                    CreatePowerPreview(6, (PowerColor)args[0]);
                }
            }
        }
    }

    #region 范围影响
    /// <summary>
    /// Highlights all ship units without any filtering.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            action(unit);
        }
    }
    #endregion
}
