/*
 * For each given direction, both callbacks look two steps out from the target's coordinate and add
 * what they find there to the caller's list, skipping entries already present. Units are taken
 * from occupied cells, and cells are taken when their status is not None. Nothing is added when
 * the target is null, or when a ship controller exists and the target fails IsSameFlag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TA_DirExtension : TalentSkill, ISelectDirUnits, ISelectDirCells
{
    public void OnSelectDirUnits(List<ShipUnitController> units, ShipUnitTag tag, ShipUnitController target, params Vector2Int[] dirs)
    {
        if(target!=null&&shipController!=null)
        {
            if (!IsSameFlag(target)) return;
        }

        if (target == null) return;
        foreach (var item in dirs)
        {
            // Doubling the direction reaches two cells out; for example, direction (1,0) from coor
            // (3,4) gives (5,4).
            var newVec = (item + item)+ target.coor;
            ShipCell shipCell = GetShipCell(newVec.x, newVec.y);
            if (shipCell != null)
            {
                if (shipCell.shipUnitController != null)
                {
                    // The Contains check keeps each unit once, even if directions repeat or the
                    // list already holds it.
                    if (!units.Contains(shipCell.shipUnitController))
                    {
                        units.Add(shipCell.shipUnitController);
                    }
                }
            }
        }
    }

    public void OnSelectDirCells(List<ShipCell> cells, ShipUnitController target, params Vector2Int[] dirs)
    {
        if (target != null && shipController != null)
        {
            if (!IsSameFlag(target)) return;
        }

        if (target == null) return;
        foreach (var item in dirs)
        {
            var newVec = (item + item) + target.coor;
            ShipCell shipCell = GetShipCell(newVec.x, newVec.y);
            if (shipCell != null)
            {
                // Cells whose status is None are never collected.
                if (shipCell.shipCellStatus != ShipCellStatus.None)
                {
                    if (!cells.Contains(shipCell))
                    {
                        cells.Add(shipCell);
                    }
                }
            }
        }
    }
}
