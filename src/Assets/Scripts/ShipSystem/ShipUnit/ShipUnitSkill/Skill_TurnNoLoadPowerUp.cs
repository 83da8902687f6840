/*
 * Records each round in which this unit receives a load that is not one of its slot's emptyDatas.
 * At the start of each player turn, after the pre-turn step, it loads args[0] added power unless
 * the previous round is recorded. OnBattleStart resets the list and seeds it with round - 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 在未装填能量的回合战斗开始时增加能量
/// </summary>
public class Skill_TurnNoLoadPowerUp : ShipUnitSkill,IPowerLoaded,IPlayerTurnPreAfter,IBattleStart
{
    private List<int> round = new List<int>();
    
    public void OnBattleStart()
    {
        round.Clear();
        // Seeding with round - 1 means a turn check made while the round number is still the one
        // read here finds a match and adds nothing.
        round.Add(Singleton<BattleManager>.Instance().round-1);
    }

    public void OnPlayerTurnPreAfter()
    {
        foreach (var i in round)
        {
            // For example, in round 5 the power is skipped only if round 4 is listed.
            if (i==Singleton<BattleManager>.Instance().round - 1)
            {
                return;
            }
        }
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded,args[0]), false);
        SkillTextFlow();
    }
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController==shipUnitController)
        {
            if (!powerData.slot.emptyDatas.Contains(powerData))
            {
                var i = Singleton<BattleManager>.Instance().round;
                if(!round.Contains(i))
                {
                    round.Add(i);
                }
            }
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}
