/*
 * When power is loaded into a unit on its own side through a slot of rare 1, and that unit is
 * adjacent, loads args[0] extra power into this unit and shows skill text. The preview path
 * mirrors this with a preview load. OnRangeEffectSelfUnit reports the adjacent units.
 */
using System;
using UnityEngine;

/// <summary>
/// 增加能量(需要相邻的火炮中 有一门火炮带有一星插槽)
/// </summary>
public class Skill_TurnMulPowerUp : ShipUnitSkill,IPowerLoaded,IRangeEffectSelfUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        // Checks run in order: side, then slot rarity, then adjacency. A load that fails any of
        // them adds nothing, and this check reads powerData.slot, so such loads must carry a slot.
        if (powerData.slot.rare!=1)
        {
            return;
        }

        if (!IsAound(powerData.shipUnitController))
        {
            return;
        }
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra,args[0]), false);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.slot.rare!=1)
        {
            return;
        }

        if (!IsAound(powerData.shipUnitController))
        {
            return;
        }
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra,args[0]));
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(unit =>
        {
            action.Invoke(unit);
        },ShipUnitTag.NoLimit);
    }
}
