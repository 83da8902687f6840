/*
 * Records each power loaded onto this unit that has a source, together with the round it arrived
 * in. One round later it loads fresh energy of the same power and color back onto this unit. The
 * preview handler is empty, so previews never show this return.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Eternity : ShipUnitSkill, IPlayerTurnAfter, IPowerLoadedAfter
{
    /// <summary>
    /// Maps each recorded power to its load round; temp collects the entries to remove, because the
    /// dictionary can't be changed while it is enumerated.
    /// </summary>
    Dictionary<PowerData, int> energyDatas = new Dictionary<PowerData, int>();
    List<PowerData> temp = new List<PowerData>();

    public void OnPlayerTurnAfter()
    {
        temp.Clear();
        int round = BattleManager.Instance().round;
        foreach (var ed in energyDatas)
        {
            // Only entries exactly one round old fire: a power loaded in round 4 returns when this
            // runs in round 5.
            if (round - ed.Value == 1)
            {
                temp.Add(ed.Key);
            }
        }

        foreach (var ed in temp)
        {
            energyDatas.Remove(ed);
        }

        if (temp.Count > 0)
        {
            foreach (var ed in temp)
            {
                if (ed.from.powerController != null)
                {
                    ed.from.powerController = null;
                }
                shipUnitController.LoadEnergy(new EnergyData(ed.power, ed.powerColor), null);
            }
            temp.Clear();
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // The ContainsKey check keeps the same PowerData from being recorded twice, which
        // Dictionary.Add would reject with an exception.
        if (powerData.from != null && !energyDatas.ContainsKey(powerData))
        {
            energyDatas.Add(powerData, BattleManager.Instance().round);
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
    }
}
