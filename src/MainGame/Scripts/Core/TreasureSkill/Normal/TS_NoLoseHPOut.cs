/*
 * Adding this treasure sets Define.defineValue.noLoseHPOut to true. While the skill is installed,
 * each noDamage_normal event plays an explosion effect and a damage sound. It also shows floating
 * localized no-damage text at the ship refit controller's position.
 */
using UnityEngine.Events;
using Lean.Localization;
using DG.Tweening;
using Utils;

public class TS_NoLoseHPOut : TreasureSkill, IAdd
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.noDamage_normal, TextShow);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.noDamage_normal, TextShow);
    }

    void TextShow()
    {
        // Skipped when no ship refit controller exists, since its position anchors every effect
        // below.
        if(ShipRefitController.shipRefitController == null)
        {
            return;
        }
        UnityEngine.Vector3 center = ShipRefitController.shipRefitController.transform.position;
        Singleton<UIManager>.Instance().VFXUIEffect("UI_Explosion", center, 3, "Laser_Explosion");
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Damage/Damage", false);
        Singleton<UIManager>.Instance().CreateFlow(LeanLocalization.GetTranslationText("Property/NoDamage"), FilePath.healFlow, center, UnityEngine.Vector3.up, 2.25f, 1.5f, 0.75f, Ease.OutQuart);
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure == itemTreasure)
        {
            // Nothing in this class sets the flag back to false, not even RemoveNormalSkill.
            Define.defineValue.noLoseHPOut = true;
        }
    }

}
