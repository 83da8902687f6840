/*
 * Sets the charge-no-waste flag in Define.defineValue when this skill's own treasure is added. The
 * range callback passes the caller's action each ship unit whose skill implements ICharge.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 充能无损
/// </summary>
public class TS_ChargeNoWaste : TreasureSkill, IAdd, IRangeEffectUnit
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure != itemTreasure)
            return;
        Define.defineValue.chargeNoWast = true;
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.skill is ICharge)
                action.Invoke(item);
        }
    }
}
