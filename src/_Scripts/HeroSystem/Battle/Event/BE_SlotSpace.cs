/*
 * Adds args[0] to the damage value passed in, for both real and preview damage, and keeps two
 * extra damage-preview values: one on the opposite controller and one on this skill's own ship.
 * InitBattleSkill registers both in each controller's staticDamagePreviewsExtra, RemoveBattleSkill
 * takes them out, and OnUpdater recomputes them on each call.
 */
using UnityEngine;

public class BE_SlotSpace : BattleEventSkill, IHPDamagePre, IUpdater
{
    private DynamicValue<int> damagePreview = new DynamicValue<int>(0);
    private DynamicValue<int> damagePreviewEnemy = new DynamicValue<int>(0);
    private ShipController target;
    private int last;
    private ShipController targetEnemy;
    private int lastEnemy;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        targetEnemy = shipController;
        damagePreview.Value = 0;
        damagePreviewEnemy.Value = 0;
        // Each value must be removed from the same controller in RemoveBattleSkill.
        target.staticDamagePreviewsExtra.Add(damagePreview);
        targetEnemy.staticDamagePreviewsExtra.Add(damagePreviewEnemy);
        last = 0;
        lastEnemy = 0;
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if (target != null)
        {
            target.staticDamagePreviewsExtra.Remove(damagePreview);
        }
        if (targetEnemy != null)
        {
            targetEnemy.staticDamagePreviewsExtra.Remove(damagePreviewEnemy);
        }
    }

    public void OnHPDamagePre( ShipData shipData, DynamicValue<int> value)
    {
        value.Value += args[0];
    }

    public void OnHPDamagePrePreview( ShipData shipData, DynamicValue<int> value)
    {
        value.Value += args[0];
    }

    public void OnUpdater()
    {
        if (target != null)
        {
            last = damagePreview.Value;
            // Reset before recounting, so the value never builds up across calls.
            damagePreview.Value = 0;
            foreach (var dp in target.staticDamagePreviews)
            {
                // Each other positive preview adds args[0]; with two such previews and args[0] =
                // 3, the value becomes 6.
                if (dp != damagePreview && dp.Value > 0)
                {
                    damagePreview.Value += args[0];
                }
            }
        }

        if (targetEnemy != null)
        {
            // Same count for this skill's own ship.
            lastEnemy = damagePreviewEnemy.Value;
            damagePreviewEnemy.Value = 0;
            foreach (var dp in targetEnemy.staticDamagePreviews)
            {
                if (dp != damagePreviewEnemy && dp.Value > 0)
                {
                    damagePreviewEnemy.Value += args[0];
                }
            }
        }
    }
}
