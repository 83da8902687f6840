/*
 * On full charge, each ship unit gets one white value-1 energy per empty slot with rare 1; the
 * preview does the same walk with preview loads.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// 充能充满触发，所有器件的每个无充能白插槽插入1颗白色充能
/// </summary>
public class Skill_LoadFullAllWhiteSlot : ShipUnitSkill, ILoadFull, IRangeEffectUnit
{
	public void OnLoadFull()
	{
		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			unit.LoadEnergy(new EnergyData(1, PowerColor.White), null);
		});
		SkillTextFlow();
	}
	public void OnLoadFullPreview()
	{
		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			unit.LoadEnergyPreview(new EnergyData(1, PowerColor.White), null);
		});
	}
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach(ShipUnitController unit in GetShipUnits())
		{
			foreach (ShipUnitSlot unitSlot in unit.unitSlots)
			{
				// This fires once per matching slot, not once per unit, so a unit with two such
				// slots is loaded twice.
				if (unitSlot.powerData == null && unitSlot.rare == 1)
					action.Invoke(unit);
			}
		}
	}
}
