/*
 * On process init, adds one extra vacation day and turns on the vacationDaysSave flag in the
 * global define values.
 */
using UnityEngine;

public class TA_Traveler: TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.vacationDaysExtra++;
        Define.defineValue.vacationDaysSave = true;
    }
}
