/*
 * When energy is loaded into this unit, every unit to the right that has slots gets a purple
 * energy of the same value. Each purple energy is remembered in energyDatas. When it later passes
 * through the try-load step, OnTryLoadPower flags it with emptySlot.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
/// <summary>
/// 充能插入时，右边所有器件于额外位置插入等量充能。（额外位置紫充能）
/// </summary>
public class Skill_LoadHandPowerExtraLoad : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit, ITryLoadPower
{
	/// <summary>
	/// Entries are added by both the real and preview paths and are matched with Contains in the
	/// try-load hooks.
	/// </summary>
	private List<EnergyData> energyDatas = new List<EnergyData>();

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

	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}

		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			EnergyData energyData = new EnergyData(powerData.power, PowerColor.Purple);
			energyDatas.Add(energyData);
			unit.LoadEnergy(energyData, null);
		});
		SkillTextFlow();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}

		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			EnergyData energyData = new EnergyData(powerData.power, PowerColor.Purple);
			energyDatas.Add(energyData);
			unit.LoadEnergyPreview(energyData, null);
		});
	}

	public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
	{
		// Only energies created by this skill get the flag; energies from any other source pass
		// through unchanged.
		if (energyDatas.Contains(energyData))
		{
			energyData.energyDataLoadInfo.emptySlot = true;
		}
	}

	public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
	{
		if (energyDatas.Contains(energyData))
		{
			energyData.energyDataLoadInfo.emptySlot = true;
		}
	}
}
