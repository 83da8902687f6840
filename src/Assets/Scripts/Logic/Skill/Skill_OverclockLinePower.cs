/*
 * On overclock, loads args[0] extra power into each cannon that GetDirUnitsAction returns in the
 * left direction, then shows the skill text once, even if no cannon was found.
 */
using UnityEngine;

public class Skill_OverclockLinePower : ShipUnitSkill, IOverclock, IRangeEffectUnit
{
    public void OnOverclock(PowerData powerData)
    {
        OnRangeEffectUnit(unit =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        });
        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        OnRangeEffectUnit(unit =>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            action(unit);
        }, ShipUnitTag.Cannon, Vector2Int.left);
    }
}
