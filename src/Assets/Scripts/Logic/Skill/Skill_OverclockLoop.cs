/*
 * Each overclock lowers the Buff_Use count by one, and each use loads args[0] extra power and
 * fires the animator's Trigger. At init the unit's own overclock effect is switched off.
 */
using UnityEngine;

public class Skill_OverclockLoop : ShipUnitSkill, IOverclock, IUse
{
    Animator animator;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        animator = FindModPartComponentByName<Animator>();
        // Both GetBuff results are used without null checks, so the unit must carry Buff_Overclock
        // at init and Buff_Use when overclocking.
        GetBuff<Buff_Overclock>().hasNoOverclockEffect = true;
    }

    public void OnOverclock(PowerData powerData)
    {
        GetBuff<Buff_Use>().count.Value--;
        SkillTextFlow();
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        GetBuff<Buff_Use>().countPreview.Value--;
    }

    public void OnUse()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        if(animator != null)
        {
            animator.SetTrigger("Trigger");
        }
    }

    public void OnUsePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }
}
