/*
 * Gives extra power to each of the ship's cannons when its countdown ends, and makes the owning
 * enemy AI surrender after several player turns.
 */
using System;
using UnityEngine;

public class Skill_OneWaveSurrender : ShipUnitSkill, ICountDown, IPlayerTurnPre, IRangeEffectUnit
{
    /// <summary>
    /// Counts OnPlayerTurnPre calls. The first three calls only step it from 1 to 4, and the fourth
    /// steps it to 5 and sets surrender. From 5 on nothing matches, so surrender is set only once.
    /// </summary>
    private int turnCount = 1;
    private Animator animator;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        animator = FindModPartComponentByName<Animator>();
    }

    public void OnCountDown()
    {
        var result = GetShipCannons();
        foreach (ShipUnitController shipUnit in result)
        {
            // Each cannon gets its own PowerExtra of args[0].
            PowerData _powerData = new PowerData(PowerDataType.PowerExtra, args[0]);
            shipUnit.LoadPower(_powerData);
        }

        SkillTextFlowSpecial();

        // The null check lets a unit without this animator skip the trigger.
        if(animator!=null)
        {
            animator.SetTrigger("Tri");
        }
    }

    public void OnPlayerTurnPre()
    {
        if(turnCount == 1)
        {
            turnCount++;
            return;
        }

        if(turnCount == 2)
        {
            turnCount++;
            return;
        }

        if(turnCount == 3)
        {
            turnCount++;
            return;
        }

        if(turnCount == 4)
        {
            turnCount++;
            ((EnemyShipController)shipController).AIController.surrender = true;
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        var res = GetShipCannons();
        foreach (ShipUnitController item in res)
        {
            action(item);
        }
    }
}
