/*
 * Gives each cannon one extra power whose value is computed live as its empty slot count times
 * args[0]. Refresh runs on every player turn and every update tick and only touches cannons not
 * yet in dic, which maps each cannon to the function it was given and is cleared at battle init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TS_EmptySlotHasPower : TreasureSkill, IUpdater, IPlayerTurn, IRangeEffectUnit
{
    //火仓计算值
    Dictionary<ShipUnitController, Func<PowerData, int>> dic = new Dictionary<ShipUnitController, Func<PowerData, int>>();
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        dic.Clear();
    }
    public void OnPlayerTurn()
    {
        Refresh();
    }

    public void OnUpdater()
    {
        Refresh();
    }
    private void Refresh()
    {
        foreach (var item in GetShipCannons())
        {
            if (!dic.ContainsKey(item))
            {
                PowerData lastPowerData = null;//清理原本的
                foreach (var powerData in item.powerDataContainer.powerDatas)
                {
                    // A cannon missing from dic may still hold a power from an earlier pass. Its
                    // function is still a value in dic, which identifies it, so it is removed
                    // rather than stacked with the new one.
                    if (dic.ContainsValue(powerData.powerExtraFunc))
                    {
                        lastPowerData = powerData;
                        break;
                    }
                }
                if (lastPowerData != null)
                {
                    item.RemovePower(lastPowerData);
                }

                PowerData power = new PowerData(PowerDataType.PowerExtra,0);
                // Reads the slot count at call time and uses the preview count while previewing;
                // for example, 2 empty slots with args[0]=3 give 6.
                power.powerExtraFunc = (data)=>{
                    if (!Singleton<PreviewManager>.Instance().isPreviewing)
                        return power.shipUnitController.GetEmptySlotNum() * args[0];
                    else
                        return power.shipUnitController.GetEmptySlotNumPreview() * args[0];
                };
                dic.Add(item, power.powerExtraFunc);
                item.LoadPower(power, true);
            }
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
