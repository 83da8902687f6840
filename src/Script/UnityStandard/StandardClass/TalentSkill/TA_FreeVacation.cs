/*
 * When an event starts, a roll may store the event's day count in num. When the event ends, those
 * days are added back, a tip is shown and num is reset.
 */
using UnityEngine;

public class TA_FreeVacation : TalentSkill, IEventOver, IEventStart
{
    public void OnEventOver()
    {
        if (num.Value > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddDays(num.Value);
            Singleton<UIManager>.Instance().ShowTips("Talent/FreeVacation");
            Blink();
            num.Value = 0;
        }

    }

    public void OnEventStart(EventGroupItem eventGroupItem)
    {

        // Example: with args[0] at 30, a roll of 25 stores the event's days and a roll of 40
        // stores 0.
        if (Utils.UtilsClass.RandomRange(0, 100) <= args[0])
        {
            num.Value = VacationButtonPanel.GetDataDays(eventGroupItem);
        }
        else
        {
            num.Value = 0;
        }
    }
}
