/*
 * When energy is loaded into this unit, it stores the current round, adds DamagedReplace to its
 * row's line container and removes itself. During that round, damage on the row becomes args[0];
 * in later rounds the original result passes through. The preview stores its round in numPreview,
 * and preview end removes DamagedReplace from the row.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
/// <summary>
/// 插入充能后，本回合所在行受到的伤害改变为参数1，然后移除
/// </summary>
public class Skill_PanShot : ShipUnitSkill, IPowerLoaded, IPreviewEnd
{
	private Func<int, int> temp;

	private int DamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
	{
		// While previewing in the previewed round, the preview value is returned before the real
		// round is checked.
		if (Singleton<PreviewManager>.Instance().isPreviewing && Singleton<BattleManager>.Instance().round == numPreview.Value)
		{
			return args[0];
		}
		if (Singleton<BattleManager>.Instance().round != num.Value)
		{
			return result;
		}
		return args[0];
	}

	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}

		num.Value = Singleton<BattleManager>.Instance().round;
		GetPowerDataLineContainer(shipUnitController.coor.y).AddDamagedReplaces(DamagedReplace);
		shipController.RemoveUnit(shipUnitController);
		SkillTextFlow();
		Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "PanShot!/PanShot!");
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}

		numPreview.Value = Singleton<BattleManager>.Instance().round;
		GetPowerDataLineContainer(shipUnitController.coor.y).AddDamagedReplaces(DamagedReplace);
		shipController.RemoveUnitPreview(shipUnitController);
	}

	public void OnPreviewEnd()
	{
		GetPowerDataLineContainer(shipUnitController.coor.y).RemoveDamagedReplaces(DamagedReplace);
	}
}
