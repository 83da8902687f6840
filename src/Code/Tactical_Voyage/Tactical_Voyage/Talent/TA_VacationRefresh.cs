/*
 * At vacation start, sets the global vacationRefresh flag. If the vacation event panel exists and
 * a vacation is on, it also refreshes that panel's refresh button.
 */
using UnityEngine;

public class TA_VacationRefresh : TalentSkill, IVacationStart
{
    public void OnVacationStart()
    {
        Define.defineValue.vacationRefresh = true;

        var panel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);

        if (panel != null && VacationEventPanel.onVacation)
        {
            panel.RefreshRefreshButton();
        }
    }
}
