/*
 * After battle start finishes, args[0] random own units each get a Buff_ShopLocation. When the
 * battle is cleared, succ records whether any own unit still holds one. At battle end, a true succ
 * adds extra event item 990 to the current wanted entry.
 */
using System;
using Lean.Localization;
using UnityEngine;

public class BE_ShopLocation : BattleEventSkill, IBattleStartEndAfter, IRangeEffectUnit, IBattleClear,IBattleEnd
{
    private bool succ = false;
    public void OnBattleStartEndAfter()
    {
        succ = false;
      var vStocks=  Utils.UtilsClass.RandomValues(GetShipUnits(), args[0]);
      if (vStocks.Count>0)
      {
          foreach (var shipUnitController in vStocks)
          {
              shipUnitController.AddBuff<Buff_ShopLocation>();
          }
      }
      Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipUnits())
        {
            if (shipUnit.GetBuff<Buff_ShopLocation>() != null)
            {
                action.Invoke(shipUnit);
            }
        }
    }

    /// <summary>
    /// This never sets succ back to false; the reset happens in OnBattleStartEndAfter.
    /// </summary>
    public void OnBattleClear()
    {
        foreach (var shipUnit in GetShipUnits())
        {
            
            if (shipUnit.GetBuff<Buff_ShopLocation>() != null)
            {
                succ = true;
                return;
            }
        }
    }

    public void OnBattleEnd()
    {
        if (succ)
        {
            WantedManager.Instance().wantedProcess.currentWanted.AddExtraEventItem(990);
        }
    }
}
