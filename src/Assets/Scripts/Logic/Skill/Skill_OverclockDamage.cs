/*
 * Each time a same-flag unit overclocks, deals args[0] damage from this ship to the opposing
 * controller and shows the GunFire effect if it exists and is hidden. Preview only marks args[0]
 * pending damage on the opponent. The range shows units that currently carry Buff_Overclock.
 */
using UnityEngine;
using UnityEngine.VFX;

public class Skill_OverclockDamage : ShipUnitSkill, IOverclockListener, IRangeEffectUnit
{
    VisualEffect visualEffect;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        visualEffect = FindModPartComponentByName<VisualEffect>("GunFire");
    }

    public void OnOverclockListner(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        DamageMaker d = new DamageMaker(OppositeController(), shipController, args[0]);
        d.Damage(true);

        // The effect is only switched on here, so after the first trigger it stays active as far
        // as this skill is concerned.
        if(visualEffect != null && !visualEffect.gameObject.activeSelf)
        {
            visualEffect.gameObject.SetActive(true);
        }

        SkillTextFlow();
    }

    public void OnOverclockListnerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        OppositeController().SignDamagePreview(args[0]);
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if(item.GetBuff<Buff_Overclock>() != null)
            {
                action(item);
            }
        }
    }
}
