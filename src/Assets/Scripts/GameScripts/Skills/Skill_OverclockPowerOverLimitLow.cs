/*
 * Loads args[0] extra power each time this unit overclocks. It uses the same buff setup as the
 * high variant but has no sprite or smoke handling.
 */
using UnityEngine;

public class Skill_OverclockPowerOverLimitLow : ShipUnitSkill, IOverclock
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Buff_Overclock must already be on the unit, because GetBuff's result is used without a
        // null check.
        GetBuff<Buff_Overclock>().hasNoOverclockEffect = true;
    }

    public void OnOverclock(PowerData powerData)
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }
}
