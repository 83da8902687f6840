/*
 * Gives each same-side cannon one extra PowerAdded of args[0] the first time it gains a positive
 * amplification; unitList records which cannons already received it. Both lists are cleared at
 * controller init. At each preview start, the preview list is refilled from unitList, so previews
 * leave out cannons already rewarded for real. The range lists the ship's cannons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 火控仓有#时，额外获得1次增幅
/// </summary>
public class TS_ExtraPowerUp : TreasureSkill, IPowerAddedAdd, IPreviewStart, IRangeEffectUnit
{
    List<ShipUnitController> unitList = new List<ShipUnitController>();
    List<ShipUnitController> unitListPreview = new List<ShipUnitController>();

    public override void OnInitController(ShipController shipController)
    {
        base.OnInitController(shipController);
        unitList.Clear();
        unitListPreview.Clear();
    }

    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (IsSameFlag(powerData.shipUnitController) && !unitList.Contains(powerData.shipUnitController) && powerData.powerAdded > 0)
        {
            unitList.Add(powerData.shipUnitController);
            // The unit joins unitList before the load, so any repeat event for the same unit is
            // ignored, including one the load itself raises.
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            Blink();
        }
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (IsSameFlag(powerData.shipUnitController) && !unitListPreview.Contains(powerData.shipUnitController) && powerData.powerAdded > 0)
        {
            unitListPreview.Add(powerData.shipUnitController);
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
            BlinkPreview();
        }
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        unitListPreview.Clear();
        foreach (var item in unitList)
        {
            unitListPreview.Add(item);
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
