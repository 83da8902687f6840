/*
 * Before battle start on a player ship, upgrades the units that UnitData.CheckUpgradeable accepts.
 * At level 1 these are the units of any tag around this unit; at other levels they are every unit
 * on the ship. Targets are first gathered into lv1UnitList and upgraded afterwards, each by its
 * unitData and coor.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 战斗开始前，将但前设备2重范围内所有可升级的设备升级，至多升1级
/// </summary>
/// 附加上此技能的单位,
public class Skill_AroundUnitUpgrade : ShipUnitSkill, IBattleStartPreBefore, IRangeEffectUnit
{
    private List<ShipUnitController> lv1UnitList = new List<ShipUnitController>();

    public void OnBattleStartPreBefore()
    {
        // The list is a field that is reused across battles, so it is emptied first.
        lv1UnitList.Clear();
        if (shipController is PlayerShipController)
        {
            OnRangeEffectUnit(delegate (ShipUnitController unit)
            {
                lv1UnitList.Add(unit);
            });
            if (lv1UnitList.Count > 0)
            {
                // Upgrades run over the gathered list rather than inside the range callback, so no
                // controller is replaced while the ship's units are still being walked.
                foreach (ShipUnitController item in lv1UnitList)
                {
                    //这里会销毁shipunitController * 
                    (shipController as PlayerShipController).UpgradeUnit(item.unitData, item.coor);
                }
                SkillTextFlow();
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction(delegate (ShipUnitController unit)
            {
                if (UnitData.CheckUpgradeable(unit.unitData))
                {
                    action.Invoke(unit);
                }
            }, ShipUnitTag.NoLimit);
        }
        else
        {
            foreach (ShipUnitController item in GetShipUnits())
            {
                if (UnitData.CheckUpgradeable(item.unitData))
                {
                    action.Invoke(item);
                }
            }
        }


    }
}
