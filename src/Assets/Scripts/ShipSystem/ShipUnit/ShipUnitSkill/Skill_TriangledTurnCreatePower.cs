/*
 * Whenever a triangle on its own side triggers, creates one power of the colour given by args[0]
 * and shows skill text; the preview creates it as preview power. OnRangeEffectSelfUnit reports its
 * own units whose skill is a triangle or that carry Buff_Triangle.
 */
using System;
/// <summary>
/// 己方任意三角装置被触发时生成能量
/// </summary>
public class Skill_TriangledTurnCreatePower : ShipUnitSkill,ITriangleTriggerListener,IRangeEffectSelfUnit
{
    public void OnTriangleTriggerListener(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        // args[0] is cast to PowerColor, so it must hold a colour value.
        CreatePower((PowerColor)args[0]);
        SkillTextFlow();
    }

    public void OnTriangleTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        CreatePowerPreview((PowerColor)args[0]);
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is ITriangle||unit.GetBuff<Buff_Triangle>()!=null)
            {
                action.Invoke(unit);
            }
        }
    }
}
