/*
 * At the end of battle start, the skill lowers slot rare on every ship unit that has slots. At
 * level 1 of this skill's unit, only the highest-rare slot of each unit drops by 1. At any other
 * level, every slot above 1 drops by 1. Rare never goes below 1.
 */
using Tool.Database;
using UnityEngine;

/// <summary>
/// 减少全部机体槽颜色
/// lv1 减少全部槽位中颜色最大槽位
/// lv2 减少全部机体的颜色槽位
/// </summary>
public class Skill_DegradeAroundSlotColor : ShipUnitSkill, IBattleStartEnd, IRangeEffectUnit
{
    public void OnBattleStartEnd()
    {
        // The skill text plays before the slots change.
        SkillTextFlow();
        OnRangeEffectUnit((ShipUnitController unit) =>
        {
            if (shipUnitController.unitData.lv == 1)
            {
                ShipUnitSlot max = null;
                foreach (var slot in unit.unitSlots)
                {
                    if (max == null)
                    {
                        max = slot;
                    }
                    else
                    {
                        // The strict comparison keeps the earliest slot on ties. Example: rares 2,
                        // 3, 3 lower only the second slot, to 2.
                        if (slot.rare > max.rare)
                        {
                            max = slot;
                        }
                    }
                }
                if (max != null)
                {
                    // A slot already at rare 1 is left unchanged.
                    if (max.rare > 1)
                    {
                        max.SetRare(max.rare - 1);
                    }
                }
            }
            else
            {
                foreach (var slot in unit.unitSlots)
                {
                    if (slot.rare > 1)
                    {
                        slot.SetRare(slot.rare - 1);
                    }
                }
            }
        });
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            // Units without slots are skipped, both for the effect and for highlighting.
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }
    }
}
