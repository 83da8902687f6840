/*
 * When the player turn of round 2 is about to begin, this skill is registered as a source on a
 * Buff_PowerRate of every cannon on both ships. When powers are cleared, that source is detached
 * again. Round 3 marks the event over. The range callback covers the same cannons on both sides.
 */
using System;

public class BE_AllDouble : BattleEventSkill, IPlayerTurnPre, IRangeEffectUnit, IClearPower
{
    /// <summary>
    /// Only this skill's source is removed, and cannons that carry no Buff_PowerRate are skipped.
    /// </summary>
    public void OnClearPower()
    {
        foreach (var shipUnit in GetShipCannons())
        {
            var buff = shipUnit.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSource(this);
            }
        }

        foreach (var shipUnit in GetOppositeShipCannons())
        {
            var buff = shipUnit.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSource(this);
            }
        }
    }


    public void OnPlayerTurnPre()
    {
        // Registering this skill as a source is what lets OnClearPower later remove exactly its
        // contribution and nothing else.
        if (BattleManager.Instance().round == 2)
        {
            foreach (var shipUnit in GetShipCannons())
            {
                shipUnit.AddBuff<Buff_PowerRate>().AddSource(this);
            }

            foreach (var shipUnit in GetOppositeShipCannons())
            {
                shipUnit.AddBuff<Buff_PowerRate>().AddSource(this);
            }

            Blink();
        }
        else if (BattleManager.Instance().round == 3)
        {
            SetOver();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipCannons())
        {
            action.Invoke(shipUnit);
        }

        foreach (var unit in GetOppositeShipCannons())
        {
            action.Invoke(unit);
        }
    }
}
