/*
 * When this unit takes part in a swap with a Cannon, it drops all of its own added power and loads
 * added power equal to that Cannon's added total. If the other Cannon carries this same skill,
 * this unit skips the copy when its own total is larger. The preview handler repeats the logic
 * with the preview removal and load calls and shows no skill text.
 */
using UnityEngine;

public class Skill_ExchangeEqualAdded : ShipUnitSkill, IExchange, IRangeEffectSelfUnit
{
    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (CheckExchangeHasUnit(shipCell_1, shipCell_2))
        {
            ShipCell otherCell = null;
            // Whichever of the two cells is not this unit's cell is taken as the partner; the null
            // checks below cover a swap with an empty cell.
            if (shipCell_1 == shipUnitController.shipCell)
            {
                otherCell = shipCell_2;
            }
            else
            {
                otherCell = shipCell_1;
            }

            if (otherCell != null && otherCell.shipUnitController != null)
            {
                if (otherCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
                {
                    // Both totals are read before any removal, so addTotalSelf is this unit's
                    // added power from before this handler changes it.
                    int addTotal = otherCell.shipUnitController.GetUnitPowerAddedTotal();
                    int addTotalSelf = shipUnitController.GetUnitPowerAddedTotal();
                    // Example: a partner with this skill at 2 and self at 5 gives 2 < 5, so this
                    // unit keeps its 5. With equal totals the copy goes ahead and leaves the value
                    // unchanged.
                    if (otherCell.shipUnitController.skill is Skill_ExchangeEqualAdded
                        && addTotal < addTotalSelf)
                    {
                        return;
                    }
                    var datas = shipUnitController.powerDataContainer.powerDatas;
                    // Iterates from the end so that, if RemovePowerData shrinks this same list,
                    // the lower indices still to be visited stay valid.
                    for (int i = datas.Count - 1; i >= 0; i--)
                    {
                        if (datas[i].powerDataType == PowerDataType.PowerAdded)
                        {
                            shipUnitController.powerDataContainer.RemovePowerData(datas[i]);
                        }
                    }
                    // A partner with zero added total leaves this unit with no PowerAdded entries,
                    // rather than a zero-power entry.
                    if (addTotal > 0)
                    {
                        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, addTotal)
                            , false);
                    }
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

            if (otherCell != null && otherCell.shipUnitController != null)
            {
                if (otherCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
                {
                    int addTotal = otherCell.shipUnitController.GetUnitPowerAddedTotal();
                    int addTotalSelf = shipUnitController.GetUnitPowerAddedTotal();
                    if (otherCell.shipUnitController.skill is Skill_ExchangeEqualAdded
                        && addTotal < addTotalSelf)
                    {
                        return;
                    }
                    // The preview removal also walks backwards over the same live list.
                    var datas = shipUnitController.powerDataContainer.powerDatas;
                    for (int i = datas.Count - 1; i >= 0; i--)
                    {
                        if (datas[i].powerDataType == PowerDataType.PowerAdded)
                        {
                            shipUnitController.powerDataContainer.RemovePowerDataPreview(datas[i]);
                        }
                    }
                    if (addTotal > 0)
                    {
                        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, addTotal));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports every cannon on this ship, matching the Cannon tag test in OnExchange.
    /// </summary>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            action(unit);
        }
    }
}
