/*
 * Calls CreatePower with 3 and the colour in args[0], both when this unit overclocks and after
 * every power load into this unit. args[0] holds the PowerColor as an integer enum value.
 */
using UnityEngine;

public class Skill_OverclockThree : ShipUnitSkill, IOverclock, IPowerLoaded
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Buff_Overclock must be present at init, because the result is dereferenced directly.
        GetBuff<Buff_Overclock>().hasNoOverclockEffect = true;
    }

    public void OnOverclock(PowerData powerData)
    {
        CreatePower(3, (PowerColor)args[0]);
        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        CreatePowerPreview(3, (PowerColor)args[0]);
    }

    /// <summary>
    /// Unlike the overclock path, this path shows no skill text.
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        CreatePower(3, (PowerColor)args[0]);
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        CreatePowerPreview(3, (PowerColor)args[0]);
    }
}
