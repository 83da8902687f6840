using UnityEngine;

/// <summary>
/// Passes each load into this unit on to every cannon to its left as PowerExtra of the same amount.
/// The skill text shows once per cannon, and preview mirrors the loads.
/// </summary>
public class Skill_LoadAddBackPower : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        OnRangeEffectUnit((unit) =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
            SkillTextFlow();
        });
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        OnRangeEffectUnit((unit) =>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((unit) =>
        {
            action(unit);
        }, ShipUnitTag.Cannon, Vector2Int.left);
    }
}
