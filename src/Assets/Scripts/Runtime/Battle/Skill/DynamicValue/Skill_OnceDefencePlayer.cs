/*
 * On controller init, registers a damage replacement on every line container of the ship; it
 * unregisters the replacement when the battle skill is removed. The replacement turns damage on
 * this unit's row into 1 while the unit is not in the ship's removal list. When the unit loses, it
 * removes itself.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// 所在行受到的伤害变为固定1，本部件被击破时移除。
/// </summary>
public class Skill_OnceDefencePlayer : ShipUnitSkill, ILose
{
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		foreach (var kvp in shipController.powerDataLineContainers)
		{
			kvp.Value.AddDamagedReplaces(DamagedReplace);
		}
		if (!Singleton<PreviewManager>.Instance().isPreviewing) //效果预览不要多次触发播放动画
		{
			CreateMaterial();
		}
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		if (shipController == null)
		{
			return;
		}
		foreach (var kvp in shipController.powerDataLineContainers)
		{
			kvp.Value.RemoveDamagedReplaces(DamagedReplace);
		}
	}

	private int DamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
	{
		// Once this unit is queued for removal, it stops shielding its row.
		if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
		{
			return result;
		}
		if (powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
		{
			return 1;
		}
		return result;
	}

	public void OnLose(DamageMaker damageMaker)
	{
		shipController.RemoveUnit(shipUnitController);
		SkillTextFlow();
	}
}
