/*
 * Shows range hints for a battle skill by asking it, through each range interface it implements,
 * for the ship cells and units it covers, then spawning a pooled effect on each one. Targets come
 * in three kinds (error, normal and self), and each kind loads from its own prefab path. Every
 * spawned object is recorded under the path it was loaded from, so ClearRangeEffect can hand each
 * one back to the pool under that same path. Calls to SetRangeEffect add to what is already shown;
 * nothing is removed until ClearRangeEffect runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表示范围效果管理类，用于显示对战中的范围提示
/// </summary>
public class RangeEffectManager : Singleton<RangeEffectManager>
{
    
    /// <summary>
    /// Spawned effects keyed by the pool path they came from; the key is what the pool receives
    /// back when each object is saved, so an object must stay under the path it was loaded with.
    /// </summary>
    private Dictionary<string, List<GameObject>> rangeEffects = new Dictionary<string, List<GameObject>>();

    #region RangeEffect工具
    /// <summary>
    /// Creates the list for a path on first use, then spawns one effect on the target and records
    /// it; a target passed twice gets two effects.
    /// </summary>
    private void RangeEffectAddToDic(string filePath, GameObject obj)
    {
        if (!rangeEffects.ContainsKey(filePath))
        {
            rangeEffects.Add(filePath, new List<GameObject>());
        }

        rangeEffects[filePath].Add(SetRangeEffect(obj, filePath));
    }

    private void SetRangeEffect(List<ShipCell> cells)
    {
        foreach (var cell in cells)
        {
            RangeEffectAddToDic(FilePath.rangeEffect, cell.obj);
        }
    }

    private void SetRangeEffect(List<ShipUnitController> units)
    {
        foreach (var unit in units)
        {
            RangeEffectAddToDic(FilePath.rangeEffect, unit.gameObject);
        }
    }
    
    private void SetRangeEffectError(List<ShipCell> cells)
    {
        foreach (var cell in cells)
        {
            RangeEffectAddToDic(FilePath.rangeEffectError, cell.obj);
        }
    }

    private void SetRangeEffectError(List<ShipUnitController> units)
    {
        foreach (var unit in units)
        {
            RangeEffectAddToDic(FilePath.rangeEffectError, unit.gameObject);
        }
    }

    private void SetRangeEffectSelf( List<ShipCell> cells)
    {
        foreach (var cell in cells)
        {
            RangeEffectAddToDic(FilePath.rangeEffectSelf, cell.obj);
        }
    }

    private void SetRangeEffectSelf(List<ShipUnitController> units)
    {
        foreach (var unit in units)
        {
            RangeEffectAddToDic(FilePath.rangeEffectSelf, unit.gameObject);
        }
    }

    /// <summary>
    /// The prefab at filePath must carry a RangeEffect component, since GetComponent returns null
    /// otherwise and the Init call throws.
    /// </summary>
    private GameObject SetRangeEffect(GameObject target, string filePath)
    {
        GameObject gameObject = Singleton<PoolManager>.Instance().LoadGameObject(filePath);
        gameObject.GetComponent<RangeEffect>().Init(target);
        return gameObject;
    }
    #endregion

    #region 总方法

    /// <summary>
    /// Each interface is checked on its own, so one skill can produce several kinds at once; they
    /// are spawned in the order error cells, error units, cells, units, self cells, self units.
    /// Each interface reports its targets through the callback, which only fills a local list;
    /// spawning happens after the skill has reported them all.
    /// </summary>
    public void SetRangeEffect(BattleSkill battleSkill)
    {
        if (battleSkill is IRangeEffectErrorCell)
        {
            List<ShipCell> cellsErrorCell = new List<ShipCell>();
            (battleSkill as IRangeEffectErrorCell).OnRangeEffectErrorCell((cell) => { cellsErrorCell.Add(cell); });
            SetRangeEffectError(cellsErrorCell);
        }
        
        if (battleSkill is IRangeEffectErrorUnit)
        {
            List<ShipUnitController> unitsErrorUnit = new List<ShipUnitController>();
            (battleSkill as IRangeEffectErrorUnit).OnRangeEffectErrorUnit((unit) => { unitsErrorUnit.Add(unit); });
            SetRangeEffectError(unitsErrorUnit);
        }
        
        if (battleSkill is IRangeEffectCell)
        {
            List<ShipCell> cells = new List<ShipCell>();
            (battleSkill as IRangeEffectCell).OnRangeEffectCell((cell) => { cells.Add(cell); });
            SetRangeEffect(cells);
        }

        if (battleSkill is IRangeEffectUnit)
        {
            List<ShipUnitController> units = new List<ShipUnitController>();
            (battleSkill as IRangeEffectUnit).OnRangeEffectUnit((unit) => { units.Add(unit); });
            SetRangeEffect(units);
        }

        if (battleSkill is IRangeEffectSelfCell)
        {
            List<ShipCell> cellsSelf = new List<ShipCell>();
            (battleSkill as IRangeEffectSelfCell).OnRangeEffectSelfCell((cell) => { cellsSelf.Add(cell); });
            SetRangeEffectSelf(cellsSelf);
        }

        if (battleSkill is IRangeEffectSelfUnit)
        {
            List<ShipUnitController> unitsSelf = new List<ShipUnitController>();
            (battleSkill as IRangeEffectSelfUnit).OnRangeEffectSelfUnit((unit) => { unitsSelf.Add(unit); });
            SetRangeEffectSelf(unitsSelf);
        }
    }

    /// <summary>
    /// Returns every recorded effect to the pool under its loading key, then empties the dictionary
    /// so a second clear does not save the same objects again.
    /// </summary>
    public void ClearRangeEffect()
    {
        foreach (var pair in rangeEffects)
        {
            // 对list循环
            for (int i = 0; i < pair.Value.Count; i++)
            {
                Singleton<PoolManager>.Instance().SaveGameObject(pair.Key, pair.Value[i]);
            }
        }

        rangeEffects.Clear();
    }

    #endregion
}
