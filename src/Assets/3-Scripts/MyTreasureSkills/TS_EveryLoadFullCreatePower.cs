/*
 * Counts full loads on same-side units and creates one core every args[0] of them, with a separate
 * preview counter. Both counters reset before battle start and at battle end, so progress never
 * carries over between battles. The range lists units whose skill implements ILoadFull.
 */
using System;
using UnityEngine;

/// <summary>
/// 每#次武器满装，产生一次增加核心（同名宝物只触发一次）
/// </summary>
public class TS_EveryLoadFullCreatePower : TreasureSkill, ILoadFullListener, IBattleStartPreBefore, IBattleEnd, IRangeEffectUnit
{
    public void OnBattleEnd()
    {
        count.Value = 0;
        countPreview.Value = 0;
    }

    public void OnBattleStartPreBefore()
    {
        count.Value = 0;
        countPreview.Value = 0;
    }

    public void OnLoadFullListener(ShipUnitController shipUnitController, object source)
    {
        if (!IsSameFlag(shipUnitController))
            return;
        count.Value++;
        // The check uses >= and then resets to 0. With args[0]=2, the 2nd, 4th and later even full
        // loads each create a core; an args[0] of 0 or 1 fires on every load.
        if (count.Value >= args[0])
        {
            count.Value = 0;
            CreatePower();
            Blink();
        }
    }

    public void OnLoadFullListenerPreview(ShipUnitController shipUnitController, object source)
    {
        if (!IsSameFlag(shipUnitController))
            return;
        countPreview.Value++;
        if (countPreview.Value >= args[0])
        {
            countPreview.Value = 0;
            CreatePowerPreview();
            BlinkPreview();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.skill is ILoadFull)
                action.Invoke(item);
        }
    }
}
