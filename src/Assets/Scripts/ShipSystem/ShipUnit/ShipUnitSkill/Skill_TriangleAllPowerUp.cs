/*
 * When triggered as a triangle, loads args[0] extra power into every cannon around this unit,
 * fires its animator trigger once and shows skill text. The next player turn init fires the
 * trigger again. The preview loads the same amount as preview power.
 */
using System;
using UnityEngine;

/// <summary>
/// 周围所有火炮增加能量
/// </summary>
public class Skill_TriangleAllPowerUp : ShipUnitSkill,ITriangle,IPlayerTurnInit,IRangeEffectUnit
{
    private Animator a;
    /// <summary>
    /// True from a triangle until the next turn init, so the trigger fires at most once in each
    /// direction; it is only set when the animator exists.
    /// </summary>
    private bool triggered;
    
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        a = FindModPartComponentByName<Animator>();
    }
    public void OnPlayerTurnInit()
    {
        if (triggered)
        {
            triggered = false;
            a.SetTrigger("Trigger");
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        // The units around this one are filtered to cannons by tag.
        GetAroundUnitsAction(units =>
        {
            action.Invoke(units);
        },ShipUnitTag.Cannon);
    }
    public void OnTriangle()
    {
        OnRangeEffectUnit((unit)=>
        {
            //增加能量
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        });
        if (a != null&&!triggered)
        {
            triggered = true;
            a.SetTrigger("Trigger");
        }
        SkillTextFlow();
    }

    public void OnTrianglePreview()
    {
        OnRangeEffectUnit((unit) =>
        {
            //增加能量
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        });
    }
}
