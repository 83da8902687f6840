/*
 * Once the run process is initialised, sets the current pilot's race to Race.All.
 */
using UnityEngine;

public class TA_RaceAll : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPilotData.race != Race.All)
        {
            Singleton<ShipDatasManager>.Instance().currentPilotData.race = Race.All;
        }
    }
}
