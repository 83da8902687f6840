/*
 * When two cells are about to exchange, each cell that holds a cannon of this skill's side is
 * loaded with args[0] PowerExtra power. The preview applies the same rule through
 * LoadPowerPreview, so the predicted result matches. The range is every own cannon.
 */
using System;

public class BE_ExchangePower:BattleEventSkill,IExchangePre,IRangeEffectUnit
{

    public void OnExchangePre(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        // Each cell is checked on its own. Swapping two own cannons loads both, while a cannon
        // swapped with an empty cell or with an opposing unit loads only itself.
        if (shipCell_1.shipUnitController!=null&&shipCell_1.shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
        {
            if (IsSameFlag(shipCell_1.shipUnitController))
            {
                shipCell_1.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            }
        }
        if (shipCell_2.shipUnitController!=null&&shipCell_2.shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
        {
            if (IsSameFlag(shipCell_2.shipUnitController))
            {
                shipCell_2.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            }
        }
    }

    /// <summary>
    /// These conditions must stay identical to OnExchangePre, or the preview would show a load that
    /// the real exchange does not make.
    /// </summary>
    public void OnExchangePrePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (shipCell_1.shipUnitController!=null&&shipCell_1.shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
        {
            if (IsSameFlag(shipCell_1.shipUnitController))
            {
                shipCell_1.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
        if (shipCell_2.shipUnitController!=null&&shipCell_2.shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
        {
            if (IsSameFlag(shipCell_2.shipUnitController))
            {
                shipCell_2.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var cannon in GetShipCannons())
        {
            action.Invoke(cannon);
        }
    }
}
