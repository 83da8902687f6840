/*
 * Deals damage at the end of the player's turn when this unit's loaded slot count is zero, using
 * the first skill argument as the amount. It also publishes that pending amount through a damage
 * preview value that it registers on the ship controller when it starts and removes again in
 * RemoveListener. At turn start and after each power load, the sprite, the breathing light and the
 * preview value are refreshed from the real slot count. During a preview, the preview slot count
 * sets the value instead, and OnPreviewEndOver puts back the value from the real count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class Skill_KillerBomb : ShipUnitSkill, IPlayerTurnPre, IPlayerTurnEnd, IPowerLoadedAfter, IPreviewEndOver
{
    /// <summary>
    /// Holds args[0] while no slot is loaded and 0 otherwise; the ship controller reads it through
    /// its staticDamagePreviews list.
    /// </summary>
    private DynamicValue<int> damagePreview = new DynamicValue<int>(0);

    Sprite normalSprite;
    Sprite activeSprite;
    Effect_BreathingLights breathingLights;
    
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/"+"device_spider_bomb");
        this.activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/"+"device_spider_bomb_inactive");
        this.breathingLights = this.FindModPartComponentByName<Effect_BreathingLights>("BreathingLight");
        // Paired with the Remove in RemoveListener; without that call a removed skill would leave
        // a stale preview on the ship.
        this.shipController.staticDamagePreviews.Add(this.damagePreview);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if (this.shipController != null)
        {
            this.shipController.staticDamagePreviews.Remove(this.damagePreview);
        }
    }

    public void OnPlayerTurnEnd()
    {
        if (shipUnitController.GetLoadedSlotNum() == 0)
        {
            // The ship controller is passed as both of the first two arguments, and the damage
            // lands at this unit's world position.
            DamageMaker damageMaker = new DamageMaker(shipController, shipController, args[0]);
            damageMaker.Damage(shipUnitController.transform.position);
            SkillTextFlowSpecial();
        }
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (shipUnitController.GetLoadedSlotNum() == 0)
        {
            // Zero loaded slots shows normalSprite with the light on; any loaded slot shows
            // activeSprite with it off. OnPlayerTurnPre uses the same branch.
            ChangeSprite(normalSprite);
            if (breathingLights != null)
                breathingLights.gameObject.SetActive(true);
        }
        else
        {
            ChangeSprite(activeSprite);
            if (breathingLights != null)
                breathingLights.gameObject.SetActive(false);
        }
        // Keeps the published preview in step with the new real load.
        CheckDamage();
    }

    void CheckDamage()
    {
        if (shipUnitController.GetLoadedSlotNum() == 0)
        {
            this.damagePreview.Value = args[0];
        }
        else
        {
            this.damagePreview.Value = 0;
        }
    }

    /// <summary>
    /// Uses the preview slot count, so the value reflects the previewed load until OnPreviewEndOver
    /// calls CheckDamage.
    /// </summary>
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        CheckDamagePreview();
    }

    public void OnPlayerTurnPre()
    {
        if (shipUnitController.GetLoadedSlotNum() == 0)
        {
            ChangeSprite(normalSprite);
            if (breathingLights != null)
                breathingLights.gameObject.SetActive(true);
        }
        else
        {
            ChangeSprite(activeSprite);
            if (breathingLights != null)
                breathingLights.gameObject.SetActive(false);
        }
        CheckDamage();
    }


    /// <summary>
    /// Example: if args[0] is 5, a preview count of 0 gives 5 and a preview count of 2 gives 0.
    /// </summary>
    void CheckDamagePreview()
    {
        if (shipUnitController.GetLoadedSlotNumPreview() == 0)
        {
            this.damagePreview.Value = args[0];
        }
        else
        {
            this.damagePreview.Value = 0;
        }
    }

    public void OnPreviewEndOver()
    {
        CheckDamage();
    }
}
