/*
 * After battle start finishes, one random own unit gets a Buff_SecretTreasure. The range callback
 * marks every own unit that carries that buff.
 */
using System;
using Utils;

public class BE_ScrectTreasure: BattleEventSkill, IBattleStartEndAfter,IRangeEffectUnit
{
    public void OnBattleStartEndAfter()
    {
        var unitController= GetShipUnits().GetRandom();
        if (unitController!=null)
        {
            unitController.AddBuff<Buff_SecretTreasure>();
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipUnits())
        {
            if (shipUnit.GetBuff<Buff_SecretTreasure>() != null)
            {
                action.Invoke(shipUnit);
            }
        }
    }
}
