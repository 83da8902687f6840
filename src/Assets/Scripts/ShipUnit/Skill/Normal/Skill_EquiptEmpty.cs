/*
 * Before battle start, the unit removes itself and fills its row, meaning the cells with the same
 * y. Every Empty cell, and this unit's own cell when it is Equipped, receives a unit with id
 * args[0] at this unit's level. The range effect lists the empty cells plus this unit's own cell.
 */
using UnityEngine;
/// <summary>
/// 装备行空位变为args[0],此机体销毁
/// </summary>
public class Skill_EquiptEmpty : ShipUnitSkill, IBattleStartPre, IRangeEffectCell
{
    public void OnBattleStartPre()
    {
        // The removal happens first, but coor and unitData are still read from this controller
        // afterwards.
        shipController.RemoveUnit(shipUnitController);
        var cells = GetShipCellsByLine(shipUnitController.coor.y);
        foreach (var cell in cells)
        {
            // This unit's own cell is matched by its Equipped status and equal coor, not by being
            // Empty.
            if (cell.shipCellStatus == ShipCellStatus.Empty)
            {
                (shipController as PlayerShipController).ReplaceUnit(args[0], shipUnitController.unitData.lv, cell.coor);
            }
            else if (cell.shipCellStatus == ShipCellStatus.Equipped && cell.coor == shipUnitController.coor)
            {
                (shipController as PlayerShipController).ReplaceUnit(args[0], shipUnitController.unitData.lv, cell.coor);
            }
        }
        SkillTextFlow();
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        var cells = GetShipCellsByLine(shipUnitController.coor.y);
        foreach (var cell in cells)
        {
            if (cell.shipCellStatus == ShipCellStatus.Empty || cell == shipUnitController.shipCell)
            {
                action(cell);
            }
        }
    }
}
