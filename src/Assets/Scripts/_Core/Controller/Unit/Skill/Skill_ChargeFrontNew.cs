/*
 * Each player turn, loads an EnergyData of args[0] into every unit to the right that has at least
 * one slot, through LoadEnery. energyDatas holds the EnergyData objects made during that call and
 * is cleared before and after, so it is empty between turns.
 */
using System.Collections.Generic;
/// <summary>
/// 玩家回合开始时，为前方所有拥有槽位的设备装载X点能量
/// </summary>
/// 附加上此技能的单位,
public class Skill_ChargeFrontNew : ShipUnitSkill, IPlayerTurn, IRangeEffectUnit
{
    List<EnergyData> energyDatas = new List<EnergyData>();
    public void OnPlayerTurn()
    {
        energyDatas.Clear();
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            var e = new EnergyData(args[0]);
            energyDatas.Add(e);
            LoadEnery(unit, e);
        });
        SkillTextFlow();
        energyDatas.Clear();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(delegate (ShipUnitController unit)
        {
            if (unit.unitSlots.Count > 0)
            {
                action.Invoke(unit);
            }          
        }, ShipUnitTag.NoLimit, new UnityEngine.Vector2Int[] { UnityEngine.Vector2Int.right });
    }
}
