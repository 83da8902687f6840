/*
 * At battle start, calls CreatePower with the ship's maxExchange value and purple colour, then
 * blinks.
 */
using UnityEngine;

public class TS_BattleStartExchangeNumPower : TreasureSkill, IBattleStart
{
    public void OnBattleStart()
    {
        CreatePower(shipController.shipData.maxExchange, PowerColor.Purple, true, false);
        Blink();
    }
}
