/*
 * On charge, each cannon in the right-hand direction gets Buff_PowerRate, and AddSourcePublic is
 * called on it. The preview uses the preview buff calls instead, and the range effect lists the
 * same cannons.
 */
using UnityEngine;

/// <summary>
/// 直线上炮击此次充能2倍（两次）
/// </summary>
public class Skill_DoublePowerUpLine : ShipUnitSkill, ICharge, IRangeEffectUnit
{
    public void OnCharge()
    {
        OnRangeEffectUnit((ShipUnitController unit) =>
        {
            unit.AddBuff<Buff_PowerRate>().AddSourcePublic();
        });
        SkillTextFlow();
    }
    public void OnChargePreview()
    {
        OnRangeEffectUnit((ShipUnitController unit) =>
        {
            unit.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
        });
    }

    #region 获取影响解释
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((ShipUnitController unit) =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon, Vector2Int.right);
    }
    #endregion

}
