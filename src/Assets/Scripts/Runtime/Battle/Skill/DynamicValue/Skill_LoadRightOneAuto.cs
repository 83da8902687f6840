/*
 * At player turn start, each unit to the right with at least one slot gets args[0] separate loads
 * of a value-1 energy in color args[1]. Units with no slots are skipped.
 */
using UnityEngine;
using System;
/// <summary>
/// 我方回合开始时，右方有插槽的器件自动插入参数1颗能量值为1、参数2颜色的充能
/// </summary>
public class Skill_LoadRightOneAuto : ShipUnitSkill, IPlayerTurn, IRangeEffectUnit
{
	public void OnPlayerTurn()
	{
		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			for (int i = 0; i < args[0]; i++)
			{
				LoadEnery(unit, 1, (PowerColor)args[1]);
			}
		});
	}

	// 范围效果
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		GetDirUnitsAction((ShipUnitController unit) =>
		{
			if (unit.unitSlots.Count > 0)
			{
				action.Invoke(unit);
			}
		}, ShipUnitTag.NoLimit, Vector2Int.right);
	}
}
