/*
 * After battle start finishes, one random own unit gets a Buff_CheckLoad, and units with at least
 * one slot are preferred. The range callback then marks whichever own units carry that buff. The
 * event is marked over at the first player turn init after round 3.
 */
using System;
using System.Collections.Generic;
using Utils;

public class BE_CheckLoad : BattleEventSkill, IBattleStartEndAfter, IRangeEffectUnit, IPlayerTurnInit
{
    public void OnBattleStartEndAfter()
    {
        List<ShipUnitController> shipUnitControllersHas = new List<ShipUnitController>();
        foreach (var shipUnit in GetShipUnits())
        {
            if (shipUnit.unitSlots.Count > 0)
            {
                shipUnitControllersHas.Add(shipUnit);
            }
        }

        // Fallback: when no unit has any slot, every own unit becomes a candidate.
        if (shipUnitControllersHas.Count == 0)
        {
            foreach (var stock in GetShipUnits())
            {
                shipUnitControllersHas.Add(stock);
            }
        }
        // The list can still be empty only when the ship has no units at all, and then nothing is
        // buffed.
        if (shipUnitControllersHas.Count == 0)
        {
            return;
        }
        var shipUnitController = shipUnitControllersHas.GetRandom();
        if (shipUnitController != null)
        {
            shipUnitController.AddBuff<Buff_CheckLoad>();
        }

        Blink();
    }

    public void OnPlayerTurnInit()
    {
        if (BattleManager.Instance().round>3)
        {
            SetOver();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipUnits())
        {
            if (shipUnit.GetBuff<Buff_CheckLoad>() != null)
            {
                action.Invoke(shipUnit);
            }
        }
    }
}
