using UnityEngine;

/// <summary>
/// Every load into this unit creates args[0] purple power, on both the real and the preview path.
/// </summary>
public class Skill_LittlePurplePower : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        CreatePower(args[0], PowerColor.Purple);
        SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        CreatePowerPreview(args[0], PowerColor.Purple);
    }
}
