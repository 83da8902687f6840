/*
 * Feeds this cannon from other units' overclocks and triangle triggers. Overclocks load args[0]
 * and triangle triggers load args[1]. Only units whose flag matches this ship count. The range
 * hook marks the units that can feed it.
 */
using UnityEngine;

public class Skill_OverclockShareCannon : ShipUnitSkill, IOverclockListener, ITriangleTriggerListener, IRangeEffectSelfUnit
{
    /// <summary>
    /// The parameter is the unit that overclocked. The bonus always goes to this skill's own unit
    /// through this.shipUnitController.
    /// </summary>
    public void OnOverclockListner(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;

        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
    }

    public void OnOverclockListnerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;

        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    /// <summary>
    /// Selects only units that can trigger this skill: those whose skill implements ITriangle or
    /// IOverclock, or that carry Buff_Triangle or Buff_Overclock.
    /// </summary>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.skill is ITriangle || item.skill is IOverclock || item.GetBuff<Buff_Triangle>() != null || item.GetBuff<Buff_Overclock>() != null)
            {
                action.Invoke(item);
            }
        }
    }

    public void OnTriangleTriggerListener(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;
        // Triangle triggers use the second argument, so args needs at least two entries.
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]), false);
        SkillTextFlow();
    }

    public void OnTriangleTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
    }
}
