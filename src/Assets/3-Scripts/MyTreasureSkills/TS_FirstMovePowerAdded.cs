/*
 * Gives each cannon from GetShipCannons one PowerAdded boost of 1 on the first same-flag move of a
 * player turn. num acts as a once-per-turn gate that is reset at turn start, and the preview path
 * mirrors this with numPreview.
 */
using System;
using UnityEngine;
using static UnityEngine.GraphicsBuffer;

/// <summary>
/// 本回合首次移动时，获得一次1增幅
/// </summary>
public class TS_FirstMovePowerAdded : TreasureSkill, IMove, IPlayerTurnInit, IRangeEffectUnit
{
    public void OnPlayerTurnInit()
    {
        // Reopens the gate so the next qualifying move boosts again; numPreview is not reset here.
        num.Value = 0;
    }

    public void OnMove(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController) && num.Value == 0)
        {
            // Set before loading so later moves this turn fail the zero check.
            num.Value = 1;
            foreach (var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, 1), false);
            }
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController) && numPreview.Value == 0)
        {
            // Previews use their own flag, so previewing never consumes the real boost.
            numPreview.Value = 1;
            foreach (var item in GetShipCannons())
            {
                item.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            // Exposes the same cannon set to range effects.
            action.Invoke(item);
        }
    }
}
