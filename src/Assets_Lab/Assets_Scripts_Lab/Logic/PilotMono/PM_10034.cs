/*
 * Speaks pilot lines at init, when idle, when any of treasures 3030, 3031, 3032 or 3033 is added,
 * and when an event starts whose day count from VacationButtonPanel.GetDataDays is zero. It
 * registers no event listeners; both reactions are interface methods.
 */
using UnityEngine;
using UnityEngine.Events;

public class PM_10034 : PilotMono, IAdd, IEventStart
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10034/Init_1", "PilotMono/10034/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10034/Idle_1", "PilotMono/10034/Idle_2", "PilotMono/10034/Idle_3");
    }
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 3030 || itemTreasure.treasureID == 3031 || itemTreasure.treasureID == 3032 || itemTreasure.treasureID == 3033)
        {
            Say("PilotMono/10034/GetTreasure");
        }
    }

    public void OnEventStart(EventGroupItem eventGroupItem)
    {
        if (VacationButtonPanel.GetDataDays(eventGroupItem) == 0)
        {
            Say("PilotMono/10034/EnterDaysZero");
        }
    }
}
