/*
 * When this treasure is added, raises vacationDaysExtra by one. If the vacation panel exists and a
 * vacation is in progress, it also adds one day to the current wanted process at once and
 * refreshes the panel's day display.
 */
using MoonFramework;

public class TS_VacationDaysMore : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure==itemTreasure)
        {
            Define.defineValue.vacationDaysExtra++;
            VacationEventPanel vacationEventPanel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
            if (vacationEventPanel!=null)
            {
                if (VacationEventPanel.onVacation)
                {
                    Singleton<WantedManager>.Instance().wantedProcess.AddDays(1);
                    vacationEventPanel.RefreshDays();
                }
            }
            
            
        }
    }
}
