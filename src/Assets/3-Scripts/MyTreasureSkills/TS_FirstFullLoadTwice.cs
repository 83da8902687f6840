/*
 * Makes the first full load on a same-side unit after battle start trigger twice. num, and
 * numPreview for preview, act as one-shot flags reset before battle start. The range lists units
 * whose skill implements ILoadFull.
 */
using System;
using UnityEngine;

/// <summary>
/// 战斗开始后，首个武器满装（不同名）会触发两次
/// </summary>
public class TS_FirstFullLoadTwice : TreasureSkill, ILoadFullListener, IBattleStartPreBefore, IRangeEffectUnit
{
    public void OnBattleStartPreBefore()
    {
        num.Value = 0;
        numPreview.Value = 0;
    }

    public void OnLoadFullListener(ShipUnitController shipUnitController, object source)
    {
        if ((num.Value == 0) && IsSameFlag(shipUnitController))
        {
            // A full load whose source is this skill itself is skipped. The flag is set only when
            // TriggerLoadFullTwice reports success, so a failed attempt leaves the next full load
            // eligible.
            if (source == this)//获得宝物#
                return;
            if (TriggerLoadFullTwice(shipUnitController))
            {
                num.Value = 1;
                Blink();
            }
        }
    }

    public void OnLoadFullListenerPreview(ShipUnitController shipUnitController, object source)
    {
        if ((numPreview.Value == 0) && IsSameFlag(shipUnitController))
        {
            if (source == this)//获得宝物#
                return;
            if (TriggerLoadFullTwicePreview(shipUnitController))
            {
                numPreview.Value = 1;
                BlinkPreview();
            }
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
