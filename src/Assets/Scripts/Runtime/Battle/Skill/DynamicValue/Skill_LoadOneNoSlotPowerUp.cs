/*
 * Handles energy aimed at same-side cannon units to the left of this unit. In the try-load step, a
 * value-1 energy bound for such a cannon is flagged emptySlot and remembered. Once it is loaded,
 * the cannon gets args[0] extra power if the value is 1 or the energy came from a remembered
 * entry. The real and preview paths keep separate lists, and the preview list is emptied at both
 * preview start and preview end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// 左方塔防部件插入能量值为1的充能时不占插槽，并额外增加参数1功力
/// </summary>
public class Skill_LoadOneNoSlotPowerUp : ShipUnitSkill, ITryLoadPower, IPowerLoaded, IRangeEffectUnit, IPreviewStart, IPreviewEnd
{
	/// <summary>
	/// Holds the real-path energies flagged by this skill; the list is cleared only on controller
	/// init.
	/// </summary>
	private List<EnergyData> energyDatas = new List<EnergyData>();
	private List<EnergyData> energyDatasPreview = new List<EnergyData>();

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		energyDatas.Clear();
		energyDatasPreview.Clear();
	}


	public void OnPowerLoaded(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (!IsDir(powerData.shipUnitController, Vector2Int.left))
		{
			return;
		}

		// 1或者充能从这个放进去则满足条件
		if ((powerData.power == 1 && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) || energyDatas.Contains(powerData.from))
		{
			powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (!IsDir(powerData.shipUnitController, Vector2Int.left))
		{
			return;
		}

		// 1或者充能从这个放进去则满足条件
		if ((powerData.power == 1 && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) || energyDatasPreview.Contains(powerData.from))
		{
			powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	public void OnPreviewStart(ShipUnitController shipUnitController)
	{
		energyDatasPreview.Clear();
	}

	// 范围效果
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		GetDirUnitsAction((ShipUnitController unit) =>
		{
			action.Invoke(unit);
		}, ShipUnitTag.Cannon, Vector2Int.left);
	}

	public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
	{
		if (!IsSameFlag(shipUnitController))
		{
			return;
		}
		if (!IsDir(shipUnitController, Vector2Int.left))
		{
			return;
		}

		// Both conditions are needed: a value-2 energy, or a value-1 energy going to a non-cannon
		// unit, loads normally.
		if (energyData.power == 1 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)  //能量数值是1且为塔防部件
		{
			energyData.energyDataLoadInfo.emptySlot = true;
			energyDatas.Add(energyData);
			SkillTextFlow();
		}
	}

	public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
	{
		if (!IsSameFlag(shipUnitController))
		{
			return;
		}
		if (!IsDir(shipUnitController, Vector2Int.left))
		{
			return;
		}

		if (energyData.power == 1 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)  //能量数值是1且为塔防部件
		{
			energyData.energyDataLoadInfo.emptySlot = true;
			energyDatasPreview.Add(energyData);
		}
	}

	public void OnPreviewEnd()
	{
		energyDatasPreview.Clear();
	}
}
