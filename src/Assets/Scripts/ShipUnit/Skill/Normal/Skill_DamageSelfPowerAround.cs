/*
 * An active skill that turns the ship's current shield into damage to its own ship and extra power
 * for the cannons to its left. OnUpdater keeps the Buff_Use flag in step: the skill is usable only
 * during the player turn and only while the shield is above 0. OnUse deals the damage first and
 * then loads the power. OnUsePreview mirrors this using the previewed shield value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
/// <summary>
/// <para>自我消耗生成后侧攻击</para>
/// </summary>
public class Skill_DamageSelfPowerAround : ShipUnitSkill, IUse, IUpdater, IRangeEffectUnit
{
    /// <summary>
    /// Found lazily in OnUpdater; while the unit has no Buff_Use, the updater does nothing.
    /// </summary>
    private Buff_Use buff;
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((ShipUnitController unit) =>
        {
            action(unit);
        }, ShipUnitTag.Cannon, Vector2Int.left);
    }
    public void OnUpdater()
    {
        if (buff == null)
        {
            buff = GetBuff<Buff_Use>();
        }
        if(buff == null)
        {
            return;
        }
        // Outside the player turn the skill is always disabled.
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            buff.useable = false;
            return;
        }
        if (shipController.shipData.currentShield > 0)
        {
            if (!buff.useable)
            {
                buff.useable = true;
            }
        }
        else
        {
            if (buff.useable)
            {
                buff.useable = false;
                // If the shield runs out while a preview is showing, that preview is ended
                // together with the skill's usability.
                if (Singleton<PreviewManager>.Instance().isPreviewing)
                {
                    Singleton<PreviewManager>.Instance().EndPreview();
                }
            }
        }
    }
    public void OnUse()
    {
        if (shipController.shipData.currentShield <= 0)
        {
            return;
        }
        // The shield is read before the damage is dealt, so the captured amount is not reduced by
        // the self-hit. Example: shield 4 gives 4 damage to the own ship and 8 PowerExtra to each
        // cannon on the left.
        int damage = shipController.shipData.currentShield;
        DamageMaker damageMaker = new DamageMaker(shipController, shipController, damage);
        damageMaker.Damage(true);
        SkillTextFlow();
        OnRangeEffectUnit((ShipUnitController unit) =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, damage * 2));
        });
    }

    public void OnUsePreview()
    {
        if (shipController.previewCurrentShield <= 0)
        {
            return;
        }
        // The preview starts from the previewed shield rather than the live one.
        int damage = shipController.previewCurrentShield;
        shipController.SignDamagePreview(damage);
        OnRangeEffectUnit((ShipUnitController unit) =>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, damage * 2));
        });
    }



}
