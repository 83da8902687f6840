/*
 * Before the player's turn, when the battle round equals 3, adds 3 to the Buff_Triangle count of
 * every unit whose skill implements ITriangle, then blinks once. The range effect lists those same
 * units.
 */
using System;
using Utils;

public class TS_TiangleTurnThreeToTwo : TreasureSkill, IPlayerTurnPre,IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(3))
        {
            foreach (ShipUnitController shipUnitController in GetShipUnits())
            {
                if (shipUnitController.skill is ITriangle)
                {
                    shipUnitController.GetBuff<Buff_Triangle>().count.Value += 3;
                }
            }

            Blink();
        }
    }
    
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            if (shipUnitController.skill is ITriangle)
            {
                action(shipUnitController);
            }
        }
    }
}
