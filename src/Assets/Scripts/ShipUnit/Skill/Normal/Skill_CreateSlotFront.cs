/*
 * At battle start, every unit of any tag in the right-hand direction gets two in-battle slots, one
 * from args[0] and one from args[1], and then the skill text plays.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// <para>前侧炮击战开始生成槽k</para>
/// <para>args[0](int) = 槽的ID = 3001</para>
/// <para>args[1](int) = 槽的等级 = 1</para>
/// </summary>
public class Skill_CreateSlotFront : ShipUnitSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit((ShipUnitController unit) =>
        {
            unit.AddSlotInBattle(args[0]);
            // args[1] goes through the same AddSlotInBattle call as args[0].
            unit.AddSlotInBattle(args[1]);
        });
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((ShipUnitController unit) =>
        {
            action(unit);
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }
}
