/*
 * At battle start, each cannon around this unit that already has at least one slot receives
 * args[0] in-battle slots. The range view lists the same around cannons but leaves out the slot
 * check.
 */
using UnityEngine;
/// <summary>
/// 装备紫槽技能A： 战斗开始周围单位增加X个紫色槽位
/// </summary>
/// 附加上此技能的单位
public class Skill_AddPurpleSlot : ShipUnitSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            if (unit.unitSlots.Count > 0)
            {
                unit.AddSlotInBattle(args[0]);
            }
        });
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(delegate (ShipUnitController unit)
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon);
    }
}
