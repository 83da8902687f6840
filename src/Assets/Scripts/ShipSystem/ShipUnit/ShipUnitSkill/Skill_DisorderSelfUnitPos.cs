/*
 * Before each player turn ends, shuffles its own units and the equippable cells, pairs them by
 * index and exchanges each pair, so the units land in random positions.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

/// <summary>
/// 回合结束时自身所有单位随机交换位置
/// </summary>
public class Skill_DisorderSelfUnitPos : ShipUnitSkill,IPlayerTurnEndBefore
{
    private Dictionary<Vector2Int,ShipUnitController> temp = new Dictionary<Vector2Int, ShipUnitController>();
    public void OnPlayerTurnEndBefore()
    {
        temp.Clear();
        var units = GetShipUnits();
        var cells = GetShipCellsEquiptable();
        units.ShuffleList();
        cells.ShuffleList();
        // Unit i is paired with cell i, so there must be at least as many equippable cells as
        // units; ContainsValue skips any unit that is listed twice.
        for (int i = 0; i < units.Count; i++)
        {
            if (!(temp.ContainsValue(units[i])))
            {
                temp.Add(cells[i].coor,units[i]);
            }
        }

        foreach (var kv in temp)
        {
            shipController.Exchange(kv.Key,kv.Value.coor);
        }
        SkillTextFlowSpecial();
    }
}
