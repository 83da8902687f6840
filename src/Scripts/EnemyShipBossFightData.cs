/*
 * Builds enemy ship data for a boss fight. The ship asset, HP and break limit come from the boss
 * fight table row for the next boss level, not from the enemy ship table. The grid is then laid
 * out from that asset's cell list, as for ordinary enemy ships.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using static ExhibitController;

//实例化EnemyShipData类，此类用于处理敌方飞船数据
public class EnemyShipBossFightData : EnemyShipData, IData
{
    private DataBossFight dataBossFight;
    public EnemyShipBossFightData(int dataID) : base(dataID)
    {
    }

    public override void ReadFromCSV()
    {
        dataShip = DataEnemyShipManager.Instance().GetDataByID(dataID);

        enemyType = (EnemyType)dataShip.EnemyType;

        // The level looked up is one past HistoryBossFightProcess.current, so current 0 selects
        // BossLV 1. The first matching row wins, and one must exist because its fields are read
        // after the loop.
        int currentBossLVIndex = HistoryBossFightProcess.current + 1;
        List<DataBossFight> bossFights = DataBossFightManager.Instance().GetDataListByID(dataID);
        foreach (var item in bossFights)
        {
            if (item.BossLV == currentBossLVIndex)
            {
                dataBossFight = item;
                break;
            }
        }

        shipAsset = ResourcesManager.Instance().Load<EnemyShipAsset>(dataBossFight.ShipDataPath);
        shipCenter = shipAsset.ShipCenter;
        shipSize = shipAsset.Size;

        maxHP = dataBossFight.HP;
        breakLimit = dataBossFight.BreakCount;

        currentHP = maxHP;
        currentShield = maxShield;
    }

    /// <summary>
    /// 添加接口分出后用于添加方法，后需改掉
    /// </summary>
    /// <returns></returns>
    public override Vector2Int GetShipCenter()
    {
        return shipAsset.ShipCenter;
    }

    public override Vector3 GetOrigionOffset()
    {
        // A center of (2, 3) gives (-2 * CELL_SIZE, -3 * CELL_SIZE, 0).
        return -new Vector3(shipAsset.ShipCenter.x * Define.CELL_SIZE, GetShipCenter().y * Define.CELL_SIZE);
    }

    /// <summary>
    /// 初始化敌方飞船网格
    /// </summary>
    /// <param name="cellSize"></param>
    public override void InitGrid(float cellSize = Define.CELL_SIZE)
    {
        //如果网格已存在，则只执行初始化的操作
        if (grid != null)
        {
            // An existing grid is reused, and each cell is re-initialised against this data.
            grid.TraversalGridContent(cell =>
            {
                cell.Init(this);
            });
            return;
        }
        grid = new GridMap<ShipCell>(shipAsset.Size.x, shipAsset.Size.y, cellSize, Vector3.zero, (GridMap<ShipCell> cell, Vector2Int coor) =>
        {
            if (shipAsset.coors.Contains(coor))
            {
                // coors and shipCellAssets are parallel lists. unitID 0 makes an Empty cell, -1 a
                // None cell and any other id an Equipped cell; unlisted coordinates get no cell.
                EnemyShipCellAsset cellAsset = shipAsset.shipCellAssets[shipAsset.coors.IndexOf(coor)];

                if (cellAsset.unitID == 0)
                    return new ShipCell(this, coor, cellAsset, ShipCellStatus.Empty);
                else if (cellAsset.unitID == -1)
                    return new ShipCell(this, coor, cellAsset, ShipCellStatus.None);
                else
                    return new ShipCell(this, coor, cellAsset, ShipCellStatus.Equipped);
            }
            return null;
        });
    }
}
