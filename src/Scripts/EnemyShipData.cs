/*
 * Loads an enemy ship's stats from the enemy ship table and builds its grid from the matching ship
 * asset. When WantedManager has an active wanted process, its advance flags select an alternate
 * asset path, HP and break limit. With no process, the base values are used.
 */
using Tool.Database;
using UnityEngine;

//实例化EnemyShipData类，此类用于处理敌方飞船数据
public class EnemyShipData : ShipData, IData
{
    public DataEnemyShip dataShip;

    public EnemyShipAsset shipAsset;
    public EnemyType enemyType;
    public int breakLimit;

    public EnemyShipData(int dataID) : base(dataID)
    {
    }

    public override void ReadFromCSV()
    {
        dataShip = DataEnemyShipManager.Instance().GetDataByID(dataID);

        enemyType = (EnemyType)dataShip.EnemyType;

        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            // advance_damage_lv2 is tested first, so it wins when both damage flags are set.
            if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_damage_lv2)
            {
                shipAsset = ResourcesManager.Instance().Load<EnemyShipAsset>(dataShip.ShipDataPath_2);
            }
            else if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_damage_lv1)
            {
                shipAsset = ResourcesManager.Instance().Load<EnemyShipAsset>(dataShip.ShipDataPath_1);
            }
            else
            {
                shipAsset = ResourcesManager.Instance().Load<EnemyShipAsset>(dataShip.ShipDataPath);
            }
        }
        else
        {
            shipAsset = ResourcesManager.Instance().Load<EnemyShipAsset>(dataShip.ShipDataPath);
        }

        shipCenter = shipAsset.ShipCenter;
        shipSize = shipAsset.Size;


        // HP and break limit have separate flags. With advance_hp alone, HP comes from HP_1 and
        // the break limit stays BreakCount.
        maxHP = dataShip.HP;

        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_hp)
        {
            maxHP = dataShip.HP_1;
        }

        breakLimit = dataShip.BreakCount;

        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_break)
        {
            breakLimit = dataShip.BreakCount_1;
        }

        // The ship starts with full HP and shield.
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
            // A second call reuses the grid and only re-initialises each cell against this data.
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
                // coors and shipCellAssets are read as parallel lists. unitID 0 gives an Empty
                // cell, -1 a None cell and any other id an Equipped cell; unlisted coordinates get
                // no cell.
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
