/*
 * Gives this unit Buff_Link when its controller is set up, and reports every other unit on the
 * ship that carries Buff_Link as in range.
 */
using UnityEngine;
using TMPro;

public class Skill_Link : ShipUnitSkill, IRangeEffectUnit
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        shipUnitController.AddBuff<Buff_Link>();
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            // This unit is skipped even though it holds the buff itself.
            if (unit != shipUnitController && unit.GetBuff<Buff_Link>() != null)
            {
                action(unit);
            }
        }
    }
}
