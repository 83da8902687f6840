/*
 * When power is loaded into this unit, it fills every empty cell to its right with a unit built
 * from args[0] and args[1], through the enemy ship controller. If at least one cell was filled,
 * the AI yells and the skill text plays. The two range-effect methods split those same right-hand
 * cells into empty cells, which would be filled, and occupied cells, which would be skipped. The
 * casts assume the owning ship is an EnemyShipController.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 一次性护盾（收集物品进度条）
/// </summary>
public class Skill_CreateOnceDefence : ShipUnitSkill, IPowerLoaded, IRangeEffectCell, IRangeEffectErrorCell, IBreak
{
    /// <summary>
    /// Plays a separate yell through the enemy AI controller when this unit breaks.
    /// </summary>
    public void OnBreak()
    {
        (shipController as EnemyShipController).AIController.Yell("CustomYell/605_4");
    }

    public void OnBreakPreview()
    {

    }

    public void OnPowerLoaded(PowerData powerData)
    {
        // Ignore power loaded into any other unit.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        var shipCells = GetCellsByDir(Vector2Int.right);
        // Records whether any cell was filled, so the yell and text play once per trigger rather
        // than once per cell, and not at all when every right-hand cell is occupied.
        bool result = false;
        foreach (var shipCell in shipCells)
        {
            if (shipCell.shipUnitController == null)
            {
                (shipController as EnemyShipController).ReplaceUnit(args[0], args[1], shipCell.coor);
                result = true;
            }
        }
        if (result)
        {
            (shipController as EnemyShipController).AIController.Yell("CustomYell/605_1", "CustomYell/605_2", "CustomYell/605_3");
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }

    #region 获取影响解释
    /// <summary>
    /// Reports the empty right-hand cells, which are the ones OnPowerLoaded would fill.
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
    /// Reports the occupied right-hand cells, which the skill would skip.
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
