/*
 * Gives one pilot its spoken lines: it passes fixed line keys to Say on init and when idle. When a
 * unit is added, it picks a key from the unit's EquiptLimit or id, and units matching none of the
 * three checks get no line.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10036 : PilotMono, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10036/Init_1", "PilotMono/10036/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10036/Idle_1", "PilotMono/10036/Idle_2", "PilotMono/10036/Idle_3");
    }
    public void OnAddAUnit(UnitData unitData)
    {
        if (unitData.GetData().EquiptLimit == 0)
        {
            Say("PilotMono/10036/GetUnit_1");
        }
        else if (unitData.id == 21018 || unitData.id == 21815 || unitData.id == 21849)
        {
            Say("PilotMono/10036/GetUnit_2");
        }
        else if (unitData.id == 21827 || unitData.id == 21019)
        {
            Say("PilotMono/10036/GetUnit_3");
        }
    }
}
