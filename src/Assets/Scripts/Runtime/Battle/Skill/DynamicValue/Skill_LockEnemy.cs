/*
 * On use, every unit in the matching row of the opposite ship gets one more Sleep buff layer. The
 * preview adds the layer to preview buffs, and OnRangeEffectUnit exposes the same row.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// 使用：对面对应行的部件增加1层休眠。
/// </summary>
public class Skill_LockEnemy : ShipUnitSkill, IUse, IRangeEffectUnit
{
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController unit in OppositeShip().shipData.GetShipUnitsByLine(OppositeShipY()))
		{
			action.Invoke(unit);
		}
	}
	public void OnUse()
	{
		foreach (ShipUnitController unit in OppositeShip().shipData.GetShipUnitsByLine(OppositeShipY()))
		{
			unit.AddBuff<Buff_Sleep>().count.Value += 1;
		}
		SkillTextFlowSpecial();
	}
	public void OnUsePreview()
	{
		foreach (ShipUnitController unit in OppositeShip().shipData.GetShipUnitsByLine(OppositeShipY()))
		{
			unit.AddBuffPreview<Buff_Sleep>().count.Value += 1;
		}
	}
}
