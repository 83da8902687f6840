/*
 * Creates one core when a same-side unit is destroyed and has a matching preview path that uses
 * the preview calls. The range callback lists the ship's cannons. The real and preview handlers
 * keep no state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 炮塔摧毁时产生#增加核心
/// </summary>
public class TS_DetroyUnitAdded : TreasureSkill, IDestroyUnit, IRangeEffectUnit
{
    public void OnDestroyUnit(ShipUnitController target)
    {
        if (!IsSameFlag(target))
            return;
        CreatePower();
        Blink();
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
            return;
        CreatePowerPreview();
        BlinkPreview();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
