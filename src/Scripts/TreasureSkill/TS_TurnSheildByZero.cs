/*
 * On each player turn, sets the ship's battle shield to 1 and blinks.
 */
using MoonFramework;
using Utils;

public class TS_TurnSheildByZero : TreasureSkill, IPlayerTurn
{
    public void OnPlayerTurn()
    {
        shipData.SetCurrentShield_Battle(1);
        Blink();
    }
}
