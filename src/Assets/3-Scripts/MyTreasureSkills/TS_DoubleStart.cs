/*
 * Sets the double-start flag when its own treasure is added. The range callback lists each unit
 * whose skill implements any of the six battle-start hook interfaces, from IBattleStartPreBefore
 * through IBattleStartEndAfterOver.
 */
using System;
using UnityEngine;

/// <summary>
/// 战斗开始时，两次触发火控仓。装配失序的下场。
/// </summary>
public class TS_DoubleStart : TreasureSkill, IAdd, IRangeEffectUnit
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
            Define.defineValue.doubleStart = true;
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.skill is IBattleStartPreBefore || item.skill is IBattleStartPre || item.skill is IBattleStart || item.skill is IBattleStartEnd || item.skill is IBattleStartEndAfter || item.skill is IBattleStartEndAfterOver)
                action.Invoke(item);
        }
    }
}
