/*
 * At the start of the player's turn in the battle round given by args[0], loads args[1] PowerExtra
 * into every cannon and blinks. Every cannon is listed as its effect range.
 */
using UnityEngine;

public class TS_CertainTurnAddPower : TreasureSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        // For example, args = [4, 2] gives each cannon 2 PowerExtra at round 4 and in no other
        // round.
        if (IsBattleRoundEqualTo(args[0]))
        {
            foreach (var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]), false);
            }

            Blink();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
