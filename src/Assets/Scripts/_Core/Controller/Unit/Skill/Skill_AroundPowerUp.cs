/*
 * After battle start, loads args[0] PowerAdded into cannons chosen by this unit's level. At level
 * 1 these are the cannons around it; at any other level they are every cannon on its ship.
 * OnRangeEffectUnit makes that choice for both the effect and the range view, so the two match.
 */
using UnityEngine;
/// <summary>
/// 战斗开始前，为周围（自身为1级则为周围机炮/自身为2级则为所有机炮）施加X层充能
/// </summary>
/// 附加上此技能的单位,
public class Skill_AroundPowerUp : ShipUnitSkill, IBattleStartEnd, IRangeEffectUnit
{
    public void OnBattleStartEnd()
    {
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        });
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        //自身为1级
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction(delegate (ShipUnitController unit)
            {
                action.Invoke(unit);
            }, ShipUnitTag.Cannon);
        }
        else
        {
            foreach (ShipUnitController item in GetShipCannons())
            {
                action.Invoke(item);
            }
        }


    }
}
