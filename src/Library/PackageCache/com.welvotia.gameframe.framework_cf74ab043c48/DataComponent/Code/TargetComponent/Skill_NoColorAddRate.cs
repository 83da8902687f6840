/*
 * Gives the unit a Buff_PowerRate while the power manager reports no power controllers of the
 * colour in args[0], and swaps to an active sprite while it applies. Each turn start, each power
 * creation and each power load on a unit that fails IsSameFlag re-runs the check. Preview
 * callbacks run a parallel check against the preview controller list and use the preview source
 * methods.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Skill_NoColorAddRate : ShipUnitSkill,IEnemyTurn,IPlayerTurn,ICreatedPower,IPowerLoadedAfter
{
    Sprite normalSprite;
    Sprite activeSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = this.shipUnitController.shipUnitVisual.shipUnitMod.spriteRenderers[0].sprite;
        // The active sprite is found by naming: the current sprite's name plus "_active" under
        // Sprites/Units/, so a sprite named X loads Sprites/Units/X_active.
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/" + normalSprite.name + "_active");
    }

    public void OnCreatedPower(EnergyData energyData)
    {
        Check();
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        CheckPreview();
    }

    public void OnEnemyTurn()
    {
        Check();
    }

    public void OnPlayerTurn()
    {
        Check();
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            Check();
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            CheckPreview();
        }
    }

    void Check()
    {
        if (Singleton<PowerManager>.Instance().GetColorPowerController((PowerColor)args[0]).Count == 0)
        {
            ChangeSprite(activeSprite);
            // Records this skill as a source of the buff; the else branch removes that same source
            // once a controller of the colour exists again.
            shipUnitController.AddBuff<Buff_PowerRate>().AddSource(this);
            
        }
        else
        {
            ChangeSprite(normalSprite);
            // GetBuff can return null when the buff was never added, hence the check.
            var buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
                buff.RemoveSource(this);
        }
    }
    
    void CheckPreview()
    {
        if (Singleton<PowerManager>.Instance().GetColorPowerControllerPreview((PowerColor)args[0]).Count == 0)
        {
            ChangeSprite(activeSprite);
            shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
        }
        else
        {
            ChangeSprite(normalSprite);
            var buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
                buff.RemoveSourcePreview(this);
        }
    }
}
