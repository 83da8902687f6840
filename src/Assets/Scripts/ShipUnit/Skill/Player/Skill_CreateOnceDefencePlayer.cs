/*
 * When power is loaded into this unit, each empty cell to its right receives unit args[0] at level
 * args[1] through PlayerShipController. The preview uses ReplaceUnitPreview for the same cells.
 * The two range-effect methods mark the empty cells, which would be filled, and the occupied
 * cells, which would be skipped.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 一次性护盾（收集物品进度条）
/// </summary>
public class Skill_CreateOnceDefencePlayer : ShipUnitSkill, IPowerLoaded, IRangeEffectCell, IRangeEffectErrorCell
{

    public void OnPowerLoaded(PowerData powerData)
    {
        // Ignore power loaded into any other unit.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        var shipCells = GetCellsByDir(Vector2Int.right);
        foreach (var shipCell in shipCells)
        {
            if (shipCell.shipUnitController == null)
            {
                (shipController as PlayerShipController).ReplaceUnit(args[0], args[1], shipCell.coor);
                // The skill text plays once per filled cell, so two empty cells give two text
                // flows.
                SkillTextFlow();
            }
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        var shipCells = GetCellsByDir(Vector2Int.right);
        foreach (var shipCell in shipCells)
        {
            if (shipCell.shipUnitController == null)
            {
                (shipController as PlayerShipController).ReplaceUnitPreview(args[0], args[1], shipCell.coor);
            }
        }
    }
    #region 获取影响解释
    /// <summary>
    /// Reports the empty right-hand cells, which are the ones OnPowerLoaded fills.
    /// </summary>
    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        var shipCells = GetCellsByDir(Vector2Int.right);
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

    /// <summary>
    /// Reports the occupied right-hand cells, which the skill skips.
    /// </summary>
    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        var shipCells = GetCellsByDir(Vector2Int.right);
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
