/*
 * On each overclock, calls CreatePower with 9 and the colour in args[0]. A preview handler mirrors
 * this.
 */
using UnityEngine;

public class Skill_OverclockTopClass : ShipUnitSkill, IOverclock
{
    public void OnOverclock(PowerData powerData)
    {
        CreatePower(9, (PowerColor)args[0]);
        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        CreatePowerPreview(9, (PowerColor)args[0]);
    }
}
