using UnityEngine;

/// <summary>
/// Turns power created by its own side's units purple, in both the real and the preview paths, and
/// reports every ship unit as its effect range.
/// </summary>
public class TA_UnitPowerColored : TalentSkill, ICreatedPowerByUnit, IRangeEffectUnit
{
    public void OnCreatedPowerByUnit(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        energyData.powerColor = PowerColor.Purple;
    }

    public void OnCreatedPowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        energyDataPreview.powerColor = PowerColor.Purple;
        // Only the preview data gets showPowerColor set. The real EnergyData path sets just the
        // colour.
        energyDataPreview.showPowerColor = true;
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            action.Invoke(item);
        }
    }
}
