/*
 * Before the battle starts, unit args[0] is placed into a random empty cell of the player ship,
 * with args[1] passed along to ReplaceUnit. The range callback marks every own unit whose id is
 * args[0].
 */
using System;
using Utils;

public class BE_EquiptEmpty : BattleEventSkill, IBattleStartPre, IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipUnits())
        {
            if (shipUnit.unitData.id == args[0])
            {
                action.Invoke(shipUnit);
            }
        }
    }

    public void OnBattleStartPre()
    {
        var emptyCell = GetEmptyShipCells().GetRandom();
        if (emptyCell != null)
        {
            (shipController as PlayerShipController).ReplaceUnit(args[0], args[1], emptyCell.coor, true);
            Blink();
        }
    }
}
