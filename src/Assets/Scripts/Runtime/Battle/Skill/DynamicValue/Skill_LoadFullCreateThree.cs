/*
 * On full charge, calls CreatePower three times with its default arguments, and the preview calls
 * CreatePowerPreview three times.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 器件满容量时，立刻额外生成3颗充能
/// </summary>
public class Skill_LoadFullCreateThree : ShipUnitSkill, ILoadFull
{
	public void OnLoadFull()
	{
		CreatePower();
		CreatePower();
		CreatePower();
		SkillTextFlow();
	}
	public void OnLoadFullPreview()
	{
		CreatePowerPreview();
		CreatePowerPreview();
		CreatePowerPreview();
	}
}
