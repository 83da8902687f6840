/*
 * After each player turn, picks one random power colour weight below Red and raises its colour by
 * one step. It searches the core's active weights first and falls back to the cooldown weights
 * only if none qualify. When both lists have none, nothing changes and no blink shows.
 */
using System.Collections.Generic;
using MoonFramework;
using Utils;

public class TS_TurnPowerColorCoreUp : TreasureSkill, IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        List<PowerColorWeight> powerColorWeights = new List<PowerColorWeight>();
        foreach (PowerColorWeight powerColorWeight in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeights)
        {
            if (powerColorWeight.powerColor < PowerColor.Red)
            {
                powerColorWeights.Add(powerColorWeight);
            }
        }

        if (powerColorWeights.Count==0)
        {
            foreach (PowerColorWeight powerColorWeight in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeightsCD)
            {
                if (powerColorWeight.powerColor < PowerColor.Red)
                {
                    powerColorWeights.Add(powerColorWeight);
                }
            }
        }

        if (powerColorWeights.Count==0)
        {
            return;
        }

        var picked = UtilsClass.GetRandom(powerColorWeights);
        
        // The step relies on PowerColor's integer order, so a colour just below Red becomes Red.
        // Colours already at Red or above are never picked.
        picked.powerColor = (PowerColor)((int)picked.powerColor +1);
        Blink();
    }
}
