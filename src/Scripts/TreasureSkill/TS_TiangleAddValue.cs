/*
 * At battle start, adds one to the count of the Buff_Triangle on each ship unit that has one, then
 * blinks; as a range effect, it passes only units whose skill implements ITriangle to the caller's
 * action.
 */
using System;
using MoonFramework;
using Utils;

public class TS_TiangleAddValue : TreasureSkill, IBattleStart ,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            var buffTriangle = shipUnitController.GetBuff<Buff_Triangle>();
            // Units without the buff are skipped, not given one.
            if (buffTriangle != null)
            {
                buffTriangle.count.Value += 1;
            }
        }
    
        Blink();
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
