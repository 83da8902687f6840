/*
 * When energy is loaded into this unit, it splits into that many value-1 energies of color
 * args[0], so a 4 becomes four 1s, and this unit is then removed from its ship. The preview
 * mirrors both steps.
 */
using UnityEngine;
/// <summary>
/// 充能插入时，生成等量的能量值为1、参数1颜色的充能，本充能器移除
/// </summary>
public class Skill_LoadSplitDestroy : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}
		for (int i = 0; i < powerData.power; i++)
		{
			CreatePower(1, (PowerColor)args[0]);
		}
		SkillTextFlow();
		shipController.RemoveUnit(shipUnitController);
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}
		for (int i = 0; i < powerData.power; i++)
		{
			CreatePowerPreview(1, (PowerColor)args[0]);
		}
		shipController.RemoveUnitPreview(shipUnitController);
	}
}
