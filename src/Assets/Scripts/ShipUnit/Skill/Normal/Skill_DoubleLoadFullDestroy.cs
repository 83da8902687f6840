/*
 * When power is loaded into this unit, it gives other units one extra cycle and then removes
 * itself. At level 1 the targets are the surrounding units; at every other level they are all
 * units from GetShipUnits. A target whose skill is ILoadFull is passed to
 * TriggerLoadFullTwiceWithOutCheck. A target whose skill is ICharge and that has a Buff_Charge has
 * its count raised by its countLimit. The preview applies the same steps to countPreview and
 * through the preview trigger and removal, so the real state is left untouched.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// <para>使直线上及其所在列的其他机体【在冷却结束后/满充后】额外额外进行一次冷却/充能</para>
/// <para>lv1 作用范围变为周围8格</para>
/// </summary>
public class Skill_DoubleLoadFullDestroy : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // Only level 1 narrows the range; level 0, level 2 and any other level use the whole ship.
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction((ShipUnitController unit) =>
            {
                // A skill that implements both ILoadFull and ICharge receives both effects.
                if (unit.skill is ILoadFull)
                {
                    TriggerLoadFullTwiceWithOutCheck(unit);
                }
                if (unit.skill is ICharge)
                {
                    var buff_Charge = unit.GetBuff<Buff_Charge>();
                    if (buff_Charge != null)
                    {
                        // A full limit is added rather than topping up to it. Example: count 1
                        // with countLimit 3 becomes 4.
                        buff_Charge.count.Value += buff_Charge.countLimit.Value;
                    }
                }
            }, ShipUnitTag.NoLimit);
        }
        else
        {
            var units = GetShipUnits();
            foreach (var unit in units)
            {
                if (unit.skill is ILoadFull)
                {
                    TriggerLoadFullTwiceWithOutCheck(unit);
                }
                if (unit.skill is ICharge)
                {
                    var buff_Charge = unit.GetBuff<Buff_Charge>();
                    if (buff_Charge != null)
                    {
                        buff_Charge.count.Value += buff_Charge.countLimit.Value;
                    }
                }
            }
        }
        // The unit removes itself after the effects are applied, which makes the skill one-shot;
        // the skill text plays after the removal.
        shipController.RemoveUnit(shipUnitController);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction((ShipUnitController unit) =>
            {
                if (unit.skill is ILoadFull)
                {
                    TriggerLoadFullTwiceWithOutCheckPreview(unit);
                }
                if (unit.skill is ICharge)
                {
                    var buff_Charge = unit.GetBuff<Buff_Charge>();
                    if (buff_Charge != null)
                    {
                        // Writes countPreview so the real charge count stays unchanged during
                        // preview.
                        buff_Charge.countPreview.Value += buff_Charge.countLimit.Value;
                    }
                }
            }, ShipUnitTag.NoLimit);
        }
        else
        {
            var units = GetShipUnits();
            foreach (var unit in units)
            {
                if (unit.skill is ILoadFull)
                {
                    TriggerLoadFullTwiceWithOutCheckPreview(unit);
                }
                if (unit.skill is ICharge)
                {
                    var buff_Charge = unit.GetBuff<Buff_Charge>();
                    if (buff_Charge != null)
                    {
                        buff_Charge.countPreview.Value += buff_Charge.countLimit.Value;
                    }
                }
            }
        }
        // Previews this unit's own removal, matching the real path.
        shipController.RemoveUnitPreview(shipUnitController);
    }

    #region 范围影响
    /// <summary>
    /// Uses the same target choice as OnPowerLoaded.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction((ShipUnitController unit) =>
            {
                // A unit whose skill implements both interfaces is passed to action twice.
                if (unit.skill is ILoadFull)
                {
                    action.Invoke(unit);
                }
                if (unit.skill is ICharge)
                {
                    action.Invoke(unit);
                }
            }, ShipUnitTag.NoLimit);
        }
        else
        {
            var units = GetShipUnits();
            foreach (var unit in units)
            {
                if (unit.skill is ILoadFull)
                {
                    action.Invoke(unit);
                }
                if (unit.skill is ICharge)
                {
                    action.Invoke(unit);
                }
            }
        }
    }
    #endregion
}
