/*
 * Adds args[0] to every HP damage instance against a ship other than its own and mirrors this in
 * the opposing ship's damage preview. damagePreview joins the target's extra preview list at
 * battle init and leaves it when the battle skill is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 任何来源的伤害+最小力【破击+n】
/// </summary>
public class TS_ExtraDamage : TreasureSkill, IHPDamagePre, IUpdater
{
    DynamicValue<int> damagePreview = new DynamicValue<int>(0);
    ShipController target = null;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        damagePreview.Value = 0;
        target.staticDamagePreviewsExtra.Add(damagePreview);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if (target != null)
        {
            target.staticDamagePreviewsExtra.Remove(damagePreview);
        }
    }

    public void OnHPDamagePre(ShipData shipData, DynamicValue<int> value)
    {
        if (shipData == this.shipData)
            return;
        value.Value += args[0];
    }

    public void OnHPDamagePrePreview(ShipData shipData, DynamicValue<int> value)
    {
        if (shipData == this.shipData)
            return;
        value.Value += args[0];
    }

    public void OnUpdater()
    {
        if (target == null)
            return;
        damagePreview.Value = 0;
        // Adds args[0] once for each other positive preview entry on the target and skips its own
        // entry. For example, two positive hits with args[0]=2 show 4 extra.
        foreach (var item in target.staticDamagePreviews)
        {
            if (item != damagePreview && item.Value > 0)
                damagePreview.Value += args[0];
        }
    }
}
