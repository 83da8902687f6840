/*
 * On process init, raises extraShowEventNum by 10. If the vacation panel is open during a
 * vacation, it then shows tags on the map buttons whose showID is 0.
 */
using UnityEngine;

public class TA_ShowEventType : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.extraShowEventNum += 10;
        var vacationPanel= Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        if(vacationPanel != null && VacationEventPanel.onVacation)
        {
            foreach (var item in vacationPanel.vacationMapPanel.showButtons)
            {
                if(item.eventGroupItem.showID == 0)
                {
                    vacationPanel.vacationMapPanel.ShowTag(item, item.data);
                }
            }
        }
    }
}
