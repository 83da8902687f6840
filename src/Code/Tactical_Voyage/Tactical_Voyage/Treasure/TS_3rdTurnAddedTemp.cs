/*
 * At the start of the player's turn in battle round 3, loads args[0] PowerAdded power into every
 * cannon and blinks once. Every cannon is listed as its effect range.
 */
using UnityEngine;

public class TS_3rdTurnAddedTemp : TreasureSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(3))
        {
            foreach (var item in GetShipCannons())
            {
                var powerData = new PowerData(PowerDataType.PowerAdded,
                    args[0]);

                item.LoadPower(powerData, false);
                // The same PowerData instance that was just loaded is also added to the cannon's
                // clearDatas list.
                item.powerDataContainer.clearDatas.Add(powerData);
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
