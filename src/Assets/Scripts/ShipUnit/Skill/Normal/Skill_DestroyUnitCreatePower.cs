/*
 * A two-step active skill. OnTwoStepUse gathers the surrounding units plus this unit and opens
 * ShipDirPanel so the player can pick one. The panel receives Do as the confirm callback and the
 * one-argument OnUsePreview as the per-target preview. Do starts the cooldown, gives 1 PowerAdded
 * to every cannon on the ship, removes the chosen unit and hides the panel. OnUse itself only
 * plays the skill text.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 选中相邻机体（且自己）使所有炮击机体后侧充能1，且移除选中机体
/// </summary>
public class Skill_DestroyUnitCreatePower : ShipUnitSkill, ITwoStepUse, IUse, IRangeEffectUnit
{
    public bool OnTwoStepUse()
    {
        List<ShipUnitController> units;
        if (shipUnitController is PlayerShipUnitController)
        {
            units = GetAroundUnitsByTag(ShipUnitTag.NoLimit);
            units.Add(shipUnitController);
            if (units.Count == 0)
            {
                return false;
            }
            Singleton<UIManager>.Instance().ShowPanel<ShipDirPanel>(FilePath.shipDirPanel, UI_Layer.Middle, (ShipDirPanel panel) =>
            {
                panel.Init(units, Do, OnUsePreview);
            }, false);
        }
        // Returns true even when the controller is not a PlayerShipUnitController, in which case
        // no panel is shown.
        return true;
    }

    public void OnUse()
    {
        SkillTextFlow();
    }

    /// <summary>
    /// Called by the panel for the hovered target: it previews the cooldown, the cannon power and
    /// the removal of that target.
    /// </summary>
    public void OnUsePreview(ShipUnitController target)
    {
        OnUseCDPreview();
        var units = GetShipCannons();
        foreach (var unit in units)
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
        }
        (target.shipController as PlayerShipController).RemoveUnitPreview(target);
    }
    /// <summary>
    /// Left empty; the preview work happens in the overload that takes a target.
    /// </summary>
    public void OnUsePreview()
    {

    }
    private void Do(ShipUnitController target)
    {
        OnUseCD();
        var units = GetShipCannons();
        foreach (var unit in units)
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
        }
        (target.shipController as ShipController).RemoveUnit(target);
        // The panel is hidden only after the power and the removal are applied.
        Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
    }

    #region 范围影响
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction((ShipUnitController unit) =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.NoLimit);
        action.Invoke(shipUnitController);
    }
    #endregion
}
