/*
 * At the end of each player turn, runs one DamageMaker with args[0] per power in hand, built from
 * the battle's enemy ship and this ship's controller. On every update it keeps one preview entry
 * per hand power in the opposite controller's staticDamagePreviews, using the preview hand count
 * while previewing. InitBattleSkill picks the target and resets state, and RemoveBattleSkill takes
 * the entries back out.
 */
using System.Collections.Generic;
using MoonFramework;
using Utils;

public class TS_TurnPowerCountDamage : TreasureSkill, IPlayerTurnEndAfter, IUpdater
{
    ShipController target;
    /// <summary>
    /// Holds the entries this skill added to target.staticDamagePreviews. The list only grows:
    /// surplus entries are set to 0 rather than removed.
    /// </summary>
    private List<DynamicValue<int>> damagePreviews = new List<DynamicValue<int>>();
    /// <summary>
    /// Holds the sum of the preview values from the last refresh, so afterUpdatePowerShow is raised
    /// only when the total changes.
    /// </summary>
    private int pre;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        damagePreviews.Clear();
        pre = 0;
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if (target != null)
        {
            foreach (DynamicValue<int> dynamicValue in damagePreviews)
            {
                target.staticDamagePreviews.Remove(dynamicValue);
            }
            
            damagePreviews.Clear();
            pre = 0;
        }
    }

    private void RefreshDamagePreview(int num)
    {
        int lastPre;
        // Grows the pool to num entries and registers each new one on the target. For example,
        // with 2 entries and num 4, two zero-valued entries are added.
        if (damagePreviews.Count < num)
        {
            int add = num - damagePreviews.Count;
            for (int i = 0; i < add; i++)
            {
                DynamicValue<int> dynamicValue = new DynamicValue<int>(0);
                target.staticDamagePreviews.Add(dynamicValue);
                damagePreviews.Add(dynamicValue);
            }
        }

        lastPre = pre;
        pre = 0;
        // For example, with args[0] 5, num 2 and 4 entries, the values become 5, 5, 0, 0 and pre
        // becomes 10.
        for (int i = 0; i < damagePreviews.Count; i++)
        {
            if (i < num)
            {
                damagePreviews[i].Value = args[0];
                pre += args[0];
            }
            else
            {
                damagePreviews[i].Value = 0;
            }
        }

        if (pre != lastPre)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
        }
    }

    public void OnPlayerTurnEndAfter()
    {
        // GetHandPowersNum is read again on each pass, so the loop count follows the hand as it
        // stands at every step.
        for (int i = 0; i < Singleton<PowerManager>.Instance().GetHandPowersNum(); i++)
        {
            DamageMaker damageMaker=new DamageMaker(Singleton<BattleManager>.Instance().enemyShip,shipController,args[0],null);
            damageMaker.Damage(true);
        }
    }

    public void OnUpdater()
    {
        // The target is null until InitBattleSkill runs, so updates before then do nothing.
        if (target == null)
        {
            return;
        }
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            RefreshDamagePreview(Singleton<PowerManager>.Instance().GetHandPowersNumPreview());
        }
        else
        {
            RefreshDamagePreview(Singleton<PowerManager>.Instance().GetHandPowersNum());
        }
        
    }
}
