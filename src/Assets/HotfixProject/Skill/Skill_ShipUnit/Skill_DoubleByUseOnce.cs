/*
 * Keeps a Buff_PowerRate on this unit, sourced from this skill, while the hand holds at least
 * args[0] powers, and withdraws that source when it holds fewer. The test runs again when power is
 * created, at the player's turn, and after power is loaded onto any unit sharing this unit's flag.
 * The preview handlers run the same test on the preview hand count and change only the preview
 * source.
 */
using UnityEngine;

public class Skill_DoubleByUseOnce : ShipUnitSkill, IPlayerTurn, ICreatedPower, IPowerLoadedAfter
{
    Sprite normalSprite;
    Sprite activeSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/cannon_solo_star_inactive");
        activeSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/cannon_solo_star");
    }

    public void OnCreatedPower(EnergyData energyData)
    {
        Check();
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        CheckPreview();
    }

    public void OnPlayerTurn()
    {
        Check();
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            Check();
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            CheckPreview();
        }
    }

    /// <summary>
    /// Example: with args[0] = 3, a hand of 3 or more adds this skill as a source and a hand of 2
    /// removes it. Each qualifying check calls AddBuff and AddSource again.
    /// </summary>
    private void Check()
    {
        if (PowerManager.Instance().GetHandPowersNum() >= args[0])
        {
            shipUnitController.AddBuff<Buff_PowerRate>().AddSource(this);
        }
        else
        {
            var buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSource(this);
            }
        }
    }

    private void CheckPreview()
    {
        if (PowerManager.Instance().GetHandPowersNumPreview() >= args[0])
        {
            shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
        }
        else
        {
            // The buff is looked up with GetBuff, not a preview getter; when no buff exists
            // nothing is removed.
            var buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSourcePreview(this);
            }
        }
    }
}
