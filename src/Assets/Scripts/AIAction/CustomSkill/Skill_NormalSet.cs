/*
 * At each player turn start, puts unit 11001 into a random empty cell of the opposite ship, and
 * the range effect covers those same empty cells.
 */
using System;
using System.Collections.Generic;
using Utils;

public class Skill_NormalSet : ShipUnitSkill, IPlayerTurnPre, IRangeEffectCell
{
    public void OnPlayerTurnPre()
    {
        List<ShipCell> shipCells = GetOppositeEmptyCells();

        // Nothing is placed or announced when no empty cell exists.
        if (shipCells.Count > 0)
        {
            ShipCell shipCell = UtilsClass.GetRandom(shipCells);
            ((PlayerShipController)OppositeShip()).ReplaceUnit(11001, 1, shipCell.coor, true);
            SkillTextFlowSpecial();
        }
    }

    public void OnRangeEffectCell(Action<ShipCell> action)
    {
        var result = OppositeShip().shipData.GetEmptyShipCells();
        foreach (ShipCell cell in result)
        {
            action(cell);
        }
    }
}
