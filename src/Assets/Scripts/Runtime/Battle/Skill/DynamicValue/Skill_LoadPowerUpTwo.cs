/*
 * When energy is loaded into this unit, creates an energy of the same color with its value raised
 * by args[0]; loading a 3 with args[0] = 2 creates a 5. Loads into other units are ignored.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 插入充能时，生成一颗同色、能量值增加参数1的充能
/// </summary>
public class Skill_LoadPowerUpTwo : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}
		CreatePower(powerData.power + args[0], powerData.powerColor);
		SkillTextFlow();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}
		
		CreatePowerPreview(powerData.power + args[0], powerData.powerColor);
	}
}
