/*
 * Grants its own unit a Buff_PowerRate, with this skill as a source, while no other cannon of the
 * ship holds power, and swaps the unit sprite between active and inactive art to match. The real
 * check runs at each player turn and whenever a same-flag unit is loaded; the preview check uses
 * the preview side of the buff.
 */
using UnityEngine;

public class Skill_LonelyCannon : ShipUnitSkill, IPowerLoaded, IPlayerTurn
{
    Sprite normalSprite;
    Sprite activeSprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Both sprites are loaded once here; Check only switches between them.
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_solo_star_inactive");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_solo_star");
    }

    public void OnPlayerTurn()
    {
        Check();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            Check();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            CheckPreview();
        }
    }

    /// <summary>
    /// Scans cannons whose unitData.id differs from this unit's; the first one with any filled slot
    /// removes this skill as a buff source and shows the inactive sprite.
    /// </summary>
    void Check()
    {
        bool check = false;
        foreach (var item in GetShipCannons())
        {
            if (item.unitData.id != shipUnitController.unitData.id)
            {
                item.UnitsSlotFunc(slot =>
                {
                    // Empty slots change nothing, so a cannon with all slots empty does not cancel
                    // the bonus.
                    if (slot.powerData == null)
                    {

                    }
                    else
                    {
                        Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
                        if(buff != null)
                        {
                            buff.RemoveSource(this);
                        }
                        check = true;

                        ChangeSprite(normalSprite);
                    }
                });

                // Stops at the first cannon found holding power, since one is enough to cancel the
                // bonus.
                if (check)
                {
                    break;
                }
            }
        }

        // No other cannon holds power, so the active sprite shows and this skill is added as a
        // source of the buff, creating the buff if needed.
        if (!check)
        {
            ChangeSprite(activeSprite);
            shipUnitController.AddBuff<Buff_PowerRate>().AddSource(this);
        }
    }

    void CheckPreview()
    {
        bool check = false;
        foreach (var item in GetShipCannons())
        {
            if (item.unitData.id != shipUnitController.unitData.id)
            {
                item.UnitsSlotFunc(slot =>
                {
                    // A slot counts as filled if it has real or preview power, so a pending
                    // preview load into another cannon also cancels the bonus in preview.
                    if (slot.powerData != null || slot.powerDataPreview != null)
                    {
                        Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
                        if (buff != null)
                        {
                            buff.RemoveSourcePreview(this);
                        }
                        check = true;
                    }
                });

                if (check)
                {
                    break;
                }
            }
        }

        if (!check)
        {
            shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
        }
    }
}
