/*
 * Deals damage to the opposing ship equal to each rise in this unit's total stored power. last
 * holds the live baseline total and lastPreview holds the preview one. Container events and power
 * changes both compare the current total with that baseline. A rise deals damage; a drop only
 * lowers the baseline.
 */
using UnityEngine;

/// <summary>
/// 战况吃危机 能量增加时触发伤害
/// </summary>
public class Skill_PowerDamageEnemy : ShipUnitSkill, IPowerToContainer, IPowerChange
{
    /// <summary>
    /// Baseline totals. Damage is measured only from here, so the same power is never counted
    /// twice.
    /// </summary>
    DynamicValue<int> last = new DynamicValue<int>(0);
    DynamicValue<int> lastPreview = new DynamicValue<int>(0);
    int updateTemp = 0;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Both baselines are handed to the base class together as a pair.
        SignInDynamicValuePair(last, lastPreview);
    }

    void Check()
    {
        // num is the inherited value used to hold the current total.
        num.Value = shipUnitController.powerDataContainer.TotalPower();
        if (num.Value > last.Value)
        {
            // For example, with last 3 and a new total of 7, the opposing ship takes 4 damage and
            // last becomes 7.
            var damageMaker = new DamageMaker(OppositeController(), shipController, num.Value - last.Value);
            damageMaker.Damage(true);
            SkillTextFlow();
        }
        last.Value = num.Value;
    }

    void CheckPreview()
    {
        numPreview.Value = shipUnitController.powerDataContainer.TotalPower();
        if (numPreview.Value > lastPreview.Value)
        {
            // The preview only marks the predicted damage on the opposing controller.
            OppositeController().SignDamagePreview(numPreview.Value - lastPreview.Value);
        }
        lastPreview.Value = numPreview.Value;
    }

    public void OnPowerToContainer(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        Check();
    }

    public void OnPowerToContainerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        CheckPreview();
    }

    /// <summary>
    /// Handles both modes, picking live or preview state from PreviewManager.isPreviewing.
    /// </summary>
    public void OnPowerChange()
    {
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            updateTemp = shipUnitController.powerDataContainer.TotalPower();
            // A drop in total just lowers the baseline, so a later refill is damage again. For
            // example, with last 7 and total 5, last becomes 5 and no damage is dealt.
            if (last.Value > updateTemp)
            {
                last.Value = updateTemp;
                return;
            }
            Check();
        }
        else
        {
            updateTemp = shipUnitController.powerDataContainer.TotalPower();
            if (lastPreview.Value > updateTemp)
            {
                lastPreview.Value = updateTemp;
                return;
            }
            CheckPreview();
        }
    }
}
