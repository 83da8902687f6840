/*
 * After the process is initialized, moves the ship to a larger data ID and rebuilds its assets and
 * grid. It then carries each equipped unit to the cell at the same offset from the new center,
 * drops any unit that cannot be placed, and rebuilds the refit UI.
 */
using UnityEngine;

public class TA_BiggerShip : TalentSkill, IProcessInitedAfter
{
    public void OnProcessInitedAfter()
    {
        // Does nothing until the wanted process is initialized.
        if (!Singleton<WantedManager>.Instance().wantedProcess.inited) return;

        if (shipData.dataID == 7)
        {
            shipData.ResetDataIDInProcess(10001);
        }
        else if (shipData.dataID == 77)
        {
            shipData.ResetDataIDInProcess(10002);
        }

        // Read before SetShipAssets, so the offset compares the old center with the new one.
        var targetCenter = shipData.shipCenter;

        (shipData as PlayerShipData).SetShipAssets();
        var currentCenter = shipData.shipCenter;
        var oldGrid = shipData.grid;
        (shipData as PlayerShipData).ResetEmptyGrid(1);//由于船改变了,格子状态数据重置
        // Example: an old center of (2,1) and a new center of (3,2) give an offset of (1,1), so a
        // unit at (0,0) moves to (1,1).
        Vector2Int centerOffset = currentCenter - targetCenter;
      
        oldGrid.TraversalGridContent(shipCell => 
        {
            if (shipCell.unitData != null)
            {
                var coorTemp = shipCell.coor+ centerOffset;
                var cellTemp = shipData.grid.GetContent(coorTemp.x, coorTemp.y);
                // A unit moves only if the target cell exists, is not None and accepts it;
                // otherwise it is unequipped from the old cell.
                if (cellTemp!=null&& cellTemp.shipCellStatus != ShipCellStatus.None)
                {
                    if (cellTemp.CheckEquipable(shipCell.unitData))
                    {
                        cellTemp.unitData = shipCell.unitData;
                        cellTemp.shipCellStatus = ShipCellStatus.Equipped;//补齐属性
                    }
                    else
                    {
                        shipCell.EquipShipUnit(null);//移除不兼容格子代价笨挫
                    }


                }
                else
                {
                    shipCell.EquipShipUnit(null);//移除不兼容格子代价笨挫
                }
            }             
                
                 });

        // Runs only after the traversal, which still reads the old grid.
        oldGrid.ClearListener();

        // The refit view is destroyed and recreated so that it shows the new grid.
        ShipRefitController.DestroyShipRefit();
        ShipRefitController.CreateShipRefit();
    }


}
