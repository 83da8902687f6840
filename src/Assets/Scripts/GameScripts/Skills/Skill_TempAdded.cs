/*
 * At each player turn start, loads a random PowerAdded amount into every unit in range. Each
 * amount is also registered in that unit's container clearDatas. The range depends on this unit's
 * level.
 */
using UnityEngine;

public class Skill_TempAdded : ShipUnitSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        OnRangeEffectUnit(unit=>
        {
            // The upper bound passed is args[1] + 1. For example, args 2 and 4 call RandomRange(2,
            // 5).
            var rand = Utils.UtilsClass.RandomRange(args[0], args[1] + 1);
            var power = new PowerData(PowerDataType.PowerAdded, rand);
            unit.LoadPower(power, false);
            // The same PowerData object is both loaded and listed in clearDatas.
            unit.powerDataContainer.clearDatas.Add(power);
        });
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // Level 1 reaches only cannons returned by GetAroundUnitsAction. Any other level reaches
        // every cannon from GetShipCannons.
        if(shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction(unit=>action.Invoke(unit), ShipUnitTag.Cannon);
        }
        else
        {
            var casters = GetShipCannons();
            foreach (var item in casters)
            {
                action.Invoke(item);
            }
        }
    }
}
