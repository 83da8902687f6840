/*
 * Gives this unit extra power of args[0] each time power is loaded onto a unit of the same flag
 * whose skill implements ILoadFull. The range effect reports those same ILoadFull units.
 */
using UnityEngine;

public class Skill_FullLoadPower : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // The test is on the skill type of the receiving unit, not on whether that unit is full,
        // so every load onto such a unit triggers the bonus.
        if (powerData.shipUnitController.skill is ILoadFull)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]),false);
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.skill is ILoadFull)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is ILoadFull)
            {
                action(unit);
            }
        }
    }
}
