/*
 * At player turn init, each empty cell to the left receives a randomly chosen unit at this unit's
 * level. The candidates come from GetDataListByInGame(true) and are kept only when Type is 1, Pros
 * contains this ship's save data ID and GainType is 0. The candidate list is rebuilt for every
 * empty cell. The range-effect methods mark the empty left cells and the occupied left cells.
 */
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;

/// <summary>
/// <para>行开始时生成一个非自身机体</para>
/// </summary>
public class Skill_EquiptLoseUnit : ShipUnitSkill, IPlayerTurnInit, IRangeEffectCell, IRangeEffectErrorCell
{

    public void OnPlayerTurnInit()
    {
        var shipCells = GetCellsByDir(Vector2Int.left);
        foreach (var shipCell in shipCells)
        {
            if (shipCell != null)
            {
                if (shipCell.shipUnitController == null)
                {
                    List<DataShipUnit> canLose = DataShipUnitManager.Instance().GetDataListByInGame(true);
                    List<DataShipUnit> canLose2 = new List<DataShipUnit>();
                    foreach (var item in canLose)
                    {
                        if (item.Type == 1)
                        {
                            // Only units whose Pros include this ship's save data ID are drawn.
                            if (item.Pros.Contains(shipData.GetSaveDataID()))
                            {
                                if (item.GainType == 0)
                                    canLose2.Add(item);
                            }
                        }
                    }
                    DataShipUnit toLose = Utils.UtilsClass.GetRandom(canLose2);
                    // A null pick leaves the cell empty and plays no text.
                    if (toLose != null)
                    {
                        (shipController as PlayerShipController).ReplaceUnit(toLose.ID, shipUnitController.unitData.lv, shipCell.coor);
                        // The skill text plays once per filled cell.
                        SkillTextFlow();
                    }
                }
            }
        }
    }

    #region 获取影响解释
    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        var shipCells = GetCellsByDir(Vector2Int.left);
        foreach (var shipCell in shipCells)
        {
            if (shipCell != null)
            {
                if (shipCell.shipUnitController == null)
                {
                    action.Invoke(shipCell);
                }
            }
        }
    }

    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        var shipCells = GetCellsByDir(Vector2Int.left);
        foreach (var shipCell in shipCells)
        {
            if (shipCell != null)
            {
                if (shipCell.shipUnitController != null)
                {
                    action.Invoke(shipCell);
                }
            }
        }
    }
    #endregion
}
