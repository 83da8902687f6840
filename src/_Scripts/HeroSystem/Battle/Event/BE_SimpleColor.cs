/*
 * The event fails once three distinct power colours are loaded onto own units within one player
 * turn. Only loads whose source has a powerController count, and the colour list is cleared at
 * each turn init. After a failure, succ stays false for the battle; otherwise succ yields extra
 * event item 950 at battle end.
 */
using System.Collections.Generic;
using UnityEngine;

public class BE_SimpleColor : BattleEventSkill, IPlayerTurnInit, IPowerLoaded,IBattleEnd
{
    private List<PowerColor> list = new List<PowerColor>();
    private bool succ = true;

    public void OnBattleEnd()
    {
        if (succ)
        {
            WantedManager.Instance().wantedProcess.currentWanted.AddExtraEventItem(950);
        }
    }
    public void OnPlayerTurnInit()
    {
        list.Clear();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.from == null)
        {
            return;
        }

        
        if (powerData.from.powerController==null)
        {
            return;
        }

        if (!list.Contains(powerData.powerColor))
        {
            list.Add(powerData.powerColor);
        }

        // For example, loading white and then purple is fine, but a third distinct colour in the
        // same turn fails the event.
        if (list.Count >= 3)
        {
            SetFail();
            succ = false;
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        
    }
}
