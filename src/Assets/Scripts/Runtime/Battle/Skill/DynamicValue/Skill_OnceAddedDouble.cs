/*
 * When this unit is charged, each cannon to its left gets added power equal to its current added
 * total, doubling it, and this unit then removes itself from the ship. The preview does the same
 * with preview loads and preview removal.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
/// <summary>
/// 充能器充能时，左方塔防部件的附加功力翻倍。然后移除
/// </summary>
public class Skill_OnceAddedDouble : ShipUnitSkill, ILoadPower, IRangeEffectUnit
{
	public void OnLoadPower(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}

		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			// A cannon with 3 added power gets another 3 and ends at 6.
			int num = unit.GetUnitPowerAddedTotal();
			unit.LoadPower(new PowerData(PowerDataType.PowerAdded, num));
		});

		SkillTextFlow();
		shipController.RemoveUnit(shipUnitController);
	}

	public void OnLoadPowerPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}

		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			int num = unit.GetUnitPowerAddedTotal();
			unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, num));
		});
		shipController.RemoveUnitPreview(shipUnitController);
	}

	// 范围效果
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		GetDirUnitsAction((ShipUnitController unit) =>
		{
			action.Invoke(unit);
		}, ShipUnitTag.Cannon, Vector2Int.left);
	}
}
