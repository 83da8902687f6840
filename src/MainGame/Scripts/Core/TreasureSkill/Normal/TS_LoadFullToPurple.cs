/*
 * At battle start, counts the ship's units whose skill implements ILoadFull and calls CreatePower
 * once per such unit. It flashes once if any were found. The range hook highlights those same
 * units.
 */
using Utils;

public class TS_LoadFullToPurple : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        int count = 0;
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            if (shipUnitController.skill is ILoadFull)
            {
                count++;
            }
        }
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                // Called once per counted unit; three ILoadFull units give three calls.
                this.CreatePower(1, PowerColor.White, true, false);
            }
            this.Blink();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            if (shipUnitController.skill is ILoadFull)
            {
                action.Invoke(shipUnitController);
            }
        }
    }
}
