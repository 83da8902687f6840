/*
 * On process init, raises the global event trigger count by one. If the vacation event panel
 * exists and a vacation is under way, it also bumps the times value of each event in the current
 * wanted's event group.
 */
using UnityEngine;

public class TA_TwiceEvent : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.eventTriggerTimes++;

        if (Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel) != null
            && VacationEventPanel.onVacation)
        {
            // Each link from wantedProcess down to events is checked in turn. A null at any point
            // ends the method, leaving only the global counter changed.
            if (Singleton<WantedManager>.Instance().wantedProcess == null)
            {
                return;
            }

            if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted == null)
            {
                return;
            }

            if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup == null)
            {
                return;
            }

            if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup.events == null)
            {
                return;
            }

            foreach (var item in Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup.events)
            {
                item.times++;
            }
        }
    }
}
