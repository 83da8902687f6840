/*
 * Lets a relay unit widen which units can link with a target for loading. OnRangeEffectUnit
 * reports the units above and below at level 1 and all surrounding units at other levels.
 * OnSelectDirUnits works on a shared list: it first adds neighbouring relays and recurses into
 * them, then adds neighbours whose tag matches, and finally removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 等级1：相邻两个单位的前方或后方的单位都能和这两个单位链接后填装弹药
/// 等级2：相邻单位都能和这个单位链接后填装弹药
/// </summary>
public class Skill_WIFI : ShipUnitSkill, ISelectDirUnits, IRangeEffectUnit
{
    /// <summary>
    /// Level 1 reaches the units above and below; any other level reaches all surrounding units.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
            GetDirUnitsAction(delegate (ShipUnitController unit)
            {
                action(unit);
            }, ShipUnitTag.NoLimit, Vector2Int.up, Vector2Int.down);
        }
        else
        {
            GetAroundUnitsAction(delegate (ShipUnitController unit)
            {
                action(unit);
            }, ShipUnitTag.NoLimit);
        }
    }
    /// <summary>
    /// Expects a shared list that already contains this unit and grows it in place; it returns
    /// early when the target is on the other side, when this unit is not in the list, or when the
    /// target is itself a relay.
    /// </summary>
    public void OnSelectDirUnits(List<ShipUnitController> units, ShipUnitTag tag, ShipUnitController target, params Vector2Int[] dirs)
    {
        if (target.shipController.playerflag != shipUnitController.shipController.playerflag) return;
        if (!units.Contains(shipUnitController)) return;
        //下面这句是添加逻辑，如果链接的对象是wifi，不能继续传播链接
        if (target.skill is Skill_WIFI) return;

        if (shipUnitController.unitData.lv == 1)
        {
            GetDirUnitsAction(delegate (ShipUnitController unit)
            {
                // Each relay is added before the recursive call, so its Contains check stops two
                // neighbouring relays from calling each other without end.
                if (unit.skill is Skill_WIFI && !units.Contains(unit))
                {
                    units.Add(unit);
                    (unit.skill as Skill_WIFI).OnSelectDirUnits(units, tag, target);
                }
            }, ShipUnitTag.NoLimit, Vector2Int.up, Vector2Int.down);
            GetDirUnitsAction(delegate (ShipUnitController unit)
            {
                // A matching neighbour is added unless it is the target or another relay.
                if (!units.Contains(unit) && tag.HasFlag(unit.shipUnitTag))
                {
                    //下面这句是添加逻辑，如果链接的对象是wifi，不能继续传播链接
                    if (target == unit || unit.skill is Skill_WIFI) return;
                    units.Add(unit);
                }
            }, tag, Vector2Int.up, Vector2Int.down);
        }
        else
        {
            GetAroundUnitsAction(delegate (ShipUnitController unit)
            {
                if (unit.skill is Skill_WIFI && !units.Contains(unit))
                {
                    units.Add(unit);
                    (unit.skill as Skill_WIFI).OnSelectDirUnits(units, tag, target);
                }
            }, ShipUnitTag.NoLimit);
            GetAroundUnitsAction(delegate (ShipUnitController unit)
            {
                if (!units.Contains(unit) && tag.HasFlag(unit.shipUnitTag))
                {
                    //下面这句是添加逻辑，如果链接的对象是wifi，不能继续传播链接
                    if (target == unit || unit.skill is Skill_WIFI) return;
                    units.Add(unit);
                }
            }, tag);
        }
        // Each relay reached this way removes itself at the end of its own call, so the relays it
        // added end up out of the final list.
        units.Remove(shipUnitController);
    }
}
