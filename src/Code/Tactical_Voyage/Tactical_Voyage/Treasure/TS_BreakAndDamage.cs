using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Deals args[0] damage to the enemy ship each time a break happens. It also keeps a damage preview
/// on the opposite ship that shows args[0] while that ship's break count plus its previewed break
/// count is zero or less. The preview value is registered with the target in InitBattleSkill,
/// removed in RemoveBattleSkill, and recomputed in OnUpdater.
/// </summary>
public class TS_BreakAndDamage : TreasureSkill, IBreak, IUpdater
{
    ShipController target;
    int last;

    DynamicValue<int> damagePreview = new DynamicValue<int>(0);

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        damagePreview.Value = 0;

        // Reset so that OnUpdater recomputes the preview on its first pass in each battle. A
        // computed sum of exactly -1 would match this value and skip that pass.
        last = -1;
        target = OppositeController();
        target.staticDamagePreviews.Add(damagePreview);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        if (target != null)
        {
            target.staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnBreak()
    {
        // The damage is aimed at BattleManager's enemyShip, not the stored target, with this
        // skill's shipController as the second argument.
        var damageMaker = new DamageMaker(Singleton<BattleManager>.Instance().enemyShip,
            shipController,
            args[0]);

        damageMaker.Damage();
        Blink();
    }

    public void OnBreakPreview()
    {
        Singleton<BattleManager>.Instance().enemyShip.SignDamagePreview(args[0]);
        BlinkPreview();
    }

    public void OnUpdater()
    {
        // During a break turn the preview is zeroed and last is left unchanged. The first update
        // after the break turn therefore compares against the sum from before it.
        if ((target as EnemyShipController).breakSystem.breakTurn)
        {
            damagePreview.Value = 0;
            return;
        }

        // For example, a sum of 0 sets the preview to args[0], and a sum of 2 sets it to 0.
        var count = (target as EnemyShipController).breakSystem.breakCount.Value
            + HPBarPanel.CurrentBreakCountPreview(target);
        // damagePreview is written only when the sum changes, not on every update.
        if (last != count)
        {
            last = count;
            if (count <= 0)
            {
                damagePreview.Value = args[0];
            }
            else
            {
                damagePreview.Value = 0;
            }
        }
    }
}
