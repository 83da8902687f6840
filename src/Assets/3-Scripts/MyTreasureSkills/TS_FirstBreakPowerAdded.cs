/*
 * After an enemy break, loads args[0] PowerAdded into each of the ship's cannons. A break during
 * turn calculation is deferred: num is set to 1, and OnClearLoadEnd later applies the bonus and
 * clears the flag. Previews show only the immediate case.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 敌方破击后，火控仓获得#增幅 半个回合有效。（敌方还有行动轮次时，到下一轮就无效了)
/// </summary>
public class TS_FirstBreakPowerAdded : TreasureSkill, IBreak, IClearLoadEnd, IRangeEffectUnit
{
    public void OnBreak()
    {
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate)
        {
            num.Value = 1;
            return;//结算阶段就触发一次，玩家回合没意义
        }
        Add();
    }

    public void OnBreakPreview()
    {
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.TurnCaculate)
            AddPreview();
    }

    public void OnClearLoadEnd()
    {
        // num works as a pending flag. Because it is checked and then cleared, one deferred break
        // grants the bonus once, however many clear-load events follow.
        if(num.Value == 1)
        {
            num.Value = 0;
            Add();
        }
    }

    private void Add()
    {
        foreach (var item in GetShipCannons())
        {
            item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        }
    }
    private void AddPreview()
    {
        foreach (var item in GetShipCannons())
        {
            item.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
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
