/*
 * When the countdown fires, each opposite-ship cannon whose unit id is not 11001 is replaced on
 * the player ship by unit 11001 at the same coordinate, with text for each. Then the AI yells. The
 * range effect highlights the same set of cannons.
 */
using UnityEngine;

using Lean.Localization;
using System;

public class Skill_ChangeEnemyUnitToBase : ShipUnitSkill, ICountDown, IRangeEffectUnit
{
    public void OnCountDown()
    {
        foreach (var e in OppositeShipCannons())
        {
            if (e.unitData.id == 11001)
            {
                continue;
            }

            (OppositeShip() as PlayerShipController).ReplaceUnit(11001, 1, e.coor);
            SkillTextFlow();
        }

        (shipController as EnemyShipController).AIController.Yell("CustomYell/710_1", 1);
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var e in OppositeShipCannons())
        {
            if (e.unitData.id == 11001)
            {
                continue;
            }

            action(e);
        }
    }
}
