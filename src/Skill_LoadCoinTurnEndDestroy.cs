using UnityEngine;

/// <summary>
/// A load into this unit adds args[0] coins while a wanted process has a current wanted. The unit
/// removes itself at every turn calculation end, loaded or not.
/// </summary>
public class Skill_LoadCoinTurnEndDestroy : ShipUnitSkill, IPowerLoaded, ITurnCaculateEnd
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        if (Singleton<WantedManager>.Instance().wantedProcess != null &&
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        
    }

    public void OnTurnCaculateEnd()
    {
        shipController.RemoveUnit(shipUnitController);
    }
}
