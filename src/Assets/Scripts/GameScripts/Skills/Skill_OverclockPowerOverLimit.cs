/*
 * Adds args[0] extra power whenever this unit overclocks, and shows an overheat look for the rest
 * of the turn. On overclock it switches to the active sprite, opens the smoke effect and sets
 * trigger. At the next player turn start it restores the normal sprite and closes the smoke.
 */
using UnityEngine;
using UnityEngine.VFX;

public class Skill_OverclockPowerOverLimit : ShipUnitSkill, IOverclock, IPlayerTurnInit
{
    /// <summary>
    /// True from an overclock until the next player turn init, so the visuals are reset only once.
    /// </summary>
    bool trigger;

    VisualEffect smoke;
    Sprite normal, active;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The smoke effect and both sprites may be missing, so every later use checks for null
        // first.
        smoke = FindModPartComponentByName<VisualEffect>("SmokeToon");
        normal = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_overheat");
        active = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_overheat_active");
        // The unit must already carry Buff_Overclock here, because the result is dereferenced
        // without a check.
        GetBuff<Buff_Overclock>().hasNoOverclockEffect = true;
        trigger = false;
    }

    public void OnOverclock(PowerData powerData)
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
        if (active != null)
        {
            ChangeSprite(active);
        }

        if (smoke != null) smoke.SetBool("Open", true);

        trigger = true;
    }
    public void OnOverclockPreview(PowerData powerData)
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }


    /// <summary>
    /// Does nothing unless an overclock happened since the last reset.
    /// </summary>
    public void OnPlayerTurnInit()
    {
        if (trigger)
        {
            trigger = false;
            if (normal != null) ChangeSprite(normal);
            if (smoke != null) smoke.SetBool("Open", false);
        }
    }
}
