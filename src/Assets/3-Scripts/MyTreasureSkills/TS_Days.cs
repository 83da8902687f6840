/*
 * On receiving its own treasure, adds args[0] days to the current wanted process. If the vacation
 * panel exists and a vacation is in progress, it also refreshes the panel's day display.
 */
using UnityEngine;

public class TS_Days : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddDays(args[0]);
            VacationEventPanel vacationEventPanel;
            if ((vacationEventPanel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel)) != null && VacationEventPanel.onVacation)
            {
                vacationEventPanel.RefreshDays();
            }
        }
    }
}
