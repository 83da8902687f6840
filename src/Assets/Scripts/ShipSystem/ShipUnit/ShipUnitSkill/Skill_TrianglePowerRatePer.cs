/*
 * When triangled, loads args[0] added power into the cannons that GetDirUnitsAction finds to the
 * right of this unit, then shows skill text. The preview loads the same targets as preview power.
 * OnRangeEffectUnit defines those targets for both paths.
 */
using System;
using UnityEngine;

/// <summary>
/// 右侧火炮额外得到 N 点能量
/// </summary>
public class Skill_TrianglePowerRatePer : ShipUnitSkill,ITriangle,IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon, Vector2Int.right);
    }

    public void OnTriangle()
    {
        OnRangeEffectUnit((unit)=>
        {
            //增加能量
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        });
        SkillTextFlow();
    }

    public void OnTrianglePreview()
    {
        OnRangeEffectUnit((unit)=>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        });
    }
}
