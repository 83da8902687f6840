/*
 * In round 1 only, an exchange that involves a unit of this skill's side sets the ship's battle
 * move to 1. The preview path does the same on shipController.previewCurrentMove. From the player
 * turn init of round 2 on, the event is over.
 */
using System;

public class BE_ExhcangeToMove : BattleEventSkill, IExchangePre, IRangeEffectUnit, IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        if (BattleManager.Instance().round>1)
        {
            SetOver();
        }
    }

    public void OnExchangePre(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (BattleManager.Instance().round != 1)
        {
            return;
        }
        
        // The second cell is examined only when the first cell is empty. A swap whose first cell
        // holds an opposing unit therefore grants nothing, even if the second cell holds an own
        // unit.
        if (shipCell_1.shipUnitController != null)
        {
            if (IsSameFlag(shipCell_1.shipUnitController))
            {
                shipData.SetMove_Battle(1);
            }
        }
        else
        {
            if (shipCell_2.shipUnitController != null)
            {
                if (IsSameFlag(shipCell_2.shipUnitController))
                {
                    shipData.SetMove_Battle(1);
                }
            }
        }
        
    }

    public void OnExchangePrePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (BattleManager.Instance().round != 1)
        {
            return;
        }
        if (shipCell_1.shipUnitController != null)
        {
            if (IsSameFlag(shipCell_1.shipUnitController))
            {
                // The preview result is written through the ref into
                // shipController.previewCurrentMove, mirroring SetMove_Battle above.
                shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove,1);
            }
        }
        else
        {
            if (shipCell_2.shipUnitController != null)
            {
                if (IsSameFlag(shipCell_2.shipUnitController))
                {
                    shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove,1);
                }
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipUnits())
        {
            action.Invoke(shipUnit);
        }
    }
}
