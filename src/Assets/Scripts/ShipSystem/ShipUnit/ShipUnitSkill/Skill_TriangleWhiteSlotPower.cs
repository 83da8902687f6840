/*
 * When triangled, goes over every cannon on its own ship and loads args[0] extra power once per
 * entry in its unitSlots, so a cannon with no slots gets nothing. The animator trigger fires once
 * and fires again on the next player turn init. The preview repeats the loop with preview loads.
 * OnRangeEffectUnit reports the cannons that have at least one slot.
 */
using System;
using UnityEngine;

/// <summary>
/// 为每门火炮执行N次增加能量，执行次数与火炮拥有扩展槽数量一致
/// </summary>
public class Skill_TriangleWhiteSlotPower : ShipUnitSkill,ITriangle,IPlayerTurnInit,IRangeEffectUnit
{
    private Animator a;
    /// <summary>
    /// True from a triangle until the next turn init; it is only set when the animator exists.
    /// </summary>
    private bool triggered;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        a = FindModPartComponentByName<Animator>();
    }
    public void OnPlayerTurnInit()
    {
        if (triggered)
        {
            triggered = false;
            a.SetTrigger("Trigger");
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            if (unit.unitSlots.Count > 0)
            {
                action.Invoke(unit);
            }
        }
    }

    public void OnTriangle()
    {
        foreach (var unit in GetShipCannons())
        {
            // Slots are counted by enumeration; for example, with args[0] = 2 and two slots, the
            // cannon receives two separate loads of 2.
            int slotCount = 0;
            foreach (var slot in unit.unitSlots)
            {
                slotCount++;
            }

            for (int i = 0; i < slotCount; i++)
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            }
        }
        if (a != null&&!triggered)
        {
            triggered = true;
            a.SetTrigger("Trigger");
        }
        SkillTextFlow();
    }

    public void OnTrianglePreview()
    {
        foreach (var unit in GetShipCannons())
        {
            int slotCount = 0;
            foreach (var slot in unit.unitSlots)
            {
                slotCount++;
            }

            for (int i = 0; i < slotCount; i++)
            {
                unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
    }
}
