/*
 * Loads args[0] extra power on every charge and plays the "Tri" animator trigger. The trigger
 * plays at most once until the turn calculation ends, when it fires again and is cleared.
 */
using UnityEngine;

public class Skill_PowerUpByCharge : ShipUnitSkill, ICharge, ITurnCaculateEnd
{
    Animator a;
    /// <summary>
    /// Set after the first animation of a turn, so repeated charges don't re-trigger it.
    /// </summary>
    bool trigger;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        a = FindModPartComponentByName<Animator>();
        trigger = false;
    }

    public void OnCharge()
    {
        
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
        // The animation is skipped, but the power is still added, when there is no animator.
        if (a != null && !trigger)
        {
            a.SetTrigger("Tri");
            trigger = true;
        }
    }

    public void OnChargePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    /// <summary>
    /// a is non-null here, because trigger is set only after the null check in OnCharge.
    /// </summary>
    public void OnTurnCaculateEnd()
    {
        if (trigger)
        {
            trigger = false;
            a.SetTrigger("Tri");
        }
    }
}
