/*
 * When this treasure is added, raises vacationDaysSub by one. If a vacation panel exists while on
 * vacation, it refreshes the day display. Unlike the extra-days treasure, it takes no days off the
 * running wanted process here.
 */
using MoonFramework;

public class TS_VacationDaysSub : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure==itemTreasure)
        {
            Define.defineValue.vacationDaysSub++;
            VacationEventPanel vacationEventPanel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
            if (vacationEventPanel!=null)
            {
                if (VacationEventPanel.onVacation)
                {
                    vacationEventPanel.RefreshDays();
                }
            }
        }
    }
}
