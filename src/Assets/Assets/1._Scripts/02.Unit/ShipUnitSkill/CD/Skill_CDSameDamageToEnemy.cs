/*
 * Once the countdown fires, this unit arms a one-turn mirror (num = 1, active sprite). Any damage
 * this ship takes in that window is answered by a new DamageMaker of the same amount built with
 * the opposite controller and this ship. The next player turn init disarms it. A preview value
 * registered on the opposite controller's static damage previews shows the battle manager's enemy
 * damaged total while armed, and 0 otherwise. RemoveListener unregisters it.
 */
using UnityEngine;
using Lean.Localization;

public class Skill_CDSameDamageToEnemy : ShipUnitSkill, ICountDown, ITurnCaculate_Damaged, IPlayerTurnInit, IPowerChange
{
    private Sprite normal;

    private Sprite active;

    /// <summary>
    /// Shared object: the opposite controller holds this same instance, so setting Value here
    /// updates its preview list.
    /// </summary>
    DynamicValue<int> damagePreview = new DynamicValue<int>(0);

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        OppositeController().staticDamagePreviews.Add(damagePreview);

        normal = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_mirror");
        active = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_mirror_active");
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        // Guards against the opposite controller being gone at teardown.
        if (OppositeController() != null)
        {
            OppositeController().staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnCountDown()
    {
        num.Value = 1;

        (shipController as EnemyShipController).AIController.Yell("CustomYell/606_1", "CustomYell/606_2");
        
        ChangeSprite(active);
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        // Only damage aimed at this ship triggers the answer.
        if (damageMaker.target != shipController)
        {
            return;
        }

        if (num.Value != 1)
        {
            return;
        }

        // Uses damageMaker.damage, not the damage parameter of this callback.
        DamageMaker damageMaker1 = new DamageMaker(OppositeController(), shipController, damageMaker.damage);
        damageMaker1.Damage();
        
        SkillTextFlow();
    }

    public void OnPlayerTurnInit()
    {
        if (num.Value == 1)
        {
            num.Value = 0;
            ChangeSprite(normal);
        }
    }

    public void OnPowerChange()
    {
        if (num.Value == 1)
        {
            // While armed, the preview equals the enemy's total damage taken.
            damagePreview.Value = Singleton<BattleManager>.Instance().GetEnemyDamagedTotal();
        }
        else
        {
            damagePreview.Value = 0;
        }
    }
}
