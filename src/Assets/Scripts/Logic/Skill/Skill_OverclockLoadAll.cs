/// <summary>
/// On overclock, loads an energy of power args[0] and color args[1] into every other unit that has
/// slots and a unitData.id different from this unit's, then shows the text once; preview loads
/// preview energy the same way.
/// </summary>
public class Skill_OverclockLoadAll : ShipUnitSkill, IOverclock, IRangeEffectUnit
{
    public void OnOverclock(PowerData powerData)
    {
        OnRangeEffectUnit(unit =>
        {
            unit.LoadEnergy(new EnergyData(args[0], (PowerColor)args[1]));
        });
        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        OnRangeEffectUnit(unit =>
        {
            unit.LoadEnergyPreview(new EnergyData(args[0], (PowerColor)args[1]));
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if(item != shipUnitController && item.unitSlots.Count > 0 && item.unitData.id != shipUnitController.unitData.id)
            {
                action.Invoke(item);
            }
        }
    }
}
