/*
 * When a same-side unit that passes IsAound, or this unit itself, is destroyed, the skill creates
 * 6 power of the color in args[0]. The preview does the same through CreatePowerPreview. The range
 * effect lists the surrounding units plus this unit.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 移除此机体，获得本格子其它部分对应颜色的能力/使相邻的机体生成该颜色
/// args[0] = 生成什么颜色 = 1
/// </summary>
public class Skill_DestroyCreatePower : ShipUnitSkill, IDestroyUnit, IRangeEffectSelfUnit
{
    public void OnDestroyUnit(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        // This unit's own destruction also triggers the power.
        if (IsAound(target) || target == shipUnitController)
        {
            CreatePower(6, (PowerColor)args[0]);
            SkillTextFlow();
        }
    }
    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        if (IsAound(target) || target == shipUnitController)
        {
            CreatePowerPreview(6, (PowerColor)args[0]);
        }
    }
    #region 范围影响
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction((ShipUnitController unit) =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.NoLimit);
        action.Invoke(shipUnitController);
    }
    #endregion

}
