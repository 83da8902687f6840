using UnityEngine;

/// <summary>
/// After a load into this unit, loads args[0] energy of the color given by args[1] into every
/// surrounding unit that has at least one slot, and does the same on the preview path without the
/// skill text.
/// </summary>
public class Skill_LinkPassPower : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectUnit
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        OnRangeEffectUnit((unit) =>
        {
            LoadEnery(unit, args[0], (PowerColor)args[1]);
        });
        SkillTextFlow();
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        OnRangeEffectUnit((unit) =>
        {
            LoadEneryPreview(unit, args[0], (PowerColor)args[1]);
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction((unit) =>
        {
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }, ShipUnitTag.NoLimit);
    }
}
