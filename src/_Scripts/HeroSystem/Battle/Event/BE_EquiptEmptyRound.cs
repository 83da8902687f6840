/*
 * At the player turn init of round args[0], unit args[1] is placed into a random empty cell of the
 * player ship, with args[2] passed to ReplaceUnit. Own units whose id is args[1] form the range.
 */
using System;
using Utils;

public class BE_EquiptEmptyRound : BattleEventSkill, IPlayerTurnInit, IRangeEffectUnit
{
    public void OnPlayerTurnInit()
    {
        if (BattleManager.Instance().round != args[0])
        {
            return;
        }

        var emptyCell = GetEmptyShipCells().GetRandom();
        if (emptyCell != null)
        {
            (shipController as PlayerShipController).ReplaceUnit(args[1], args[2], emptyCell.coor, true);
            Blink();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipUnits())
        {
            if (shipUnit.unitData.id == args[1])
            {
                action.Invoke(shipUnit);
            }
        }
    }
}
