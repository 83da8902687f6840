/*
 * At the start of each player turn, after the pre-turn step, loads args[0] added power into every
 * cannon on its own ship and on the opposite ship, shows skill text, and from round 2 on has the
 * enemy AI yell. OnRangeEffectUnit reports the opposite ship's cannons first, then its own.
 */
using System;
using UnityEngine;

/// <summary>
/// 回合开始时为双方所有火炮增加额外能量
/// </summary>
public class Skill_BattleAxeSupport : ShipUnitSkill,IPlayerTurnPreAfter,IRangeEffectUnit
{
    public void OnPlayerTurnPreAfter()
    {
        foreach (var cannon in GetShipCannons())
        {
            cannon.LoadPower(new PowerData(PowerDataType.PowerAdded,args[0]), false);
        }
        foreach (var cannon in OppositeShipCannons())
        {
            cannon.LoadPower(new PowerData(PowerDataType.PowerAdded,args[0]), false);
        }
        SkillTextFlow();
        // Round 1 gets the power but no yell; the cast means the owning ship controller must be an
        // EnemyShipController.
        if (Singleton<BattleManager>.Instance().round>=2)
        {
            ((EnemyShipController)shipController).AIController.Yell(new []{"CustomYell/705_1","CustomYell/705_2","CustomYell/705_3"});
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var cannon in OppositeShip().shipData.GetShipCannons())
        {
            action.Invoke(cannon);
        }
        foreach (var cannon in GetShipCannons())
        {
            action.Invoke(cannon);
        }
    }
}
