/*
 * When energy is loaded into this unit, creates a new energy with value args[0] and color cast
 * from args[1]; loads into other units are ignored in both the real and preview paths.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 插入充能时，另生成
/// 能量值为参数1、颜色为参数2的充能
/// </summary>
public class Skill_LoadGenerateEnergy : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}
		CreatePower(args[0], (PowerColor)args[1]);
		SkillTextFlow();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}
		CreatePowerPreview(args[0], (PowerColor)args[1]);
	}

}
