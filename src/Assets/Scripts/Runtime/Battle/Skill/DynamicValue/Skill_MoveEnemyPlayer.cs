/*
 * When energy is loaded into this unit, the opposite ship controller is moved by args[0] unless it
 * is missing or dead; that controller is fetched once at battle skill init. The preview path moves
 * it in preview, and preview end calls OnMovePreviewEnd on it.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 插入充能时，移动对面舰船参数1
/// </summary>
public class Skill_MoveEnemyPlayer : ShipUnitSkill, IPowerLoaded, IPreviewEnd
{
	private ShipController target;
	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		target = OppositeController();
	}
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}
		if (target != null && !target.isDead)
		{
			target.OnMove(args[0]);
		}
		SkillTextFlow();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController) //非本单位放充能，如果有跳出
		{
			return;
		}
		if (target != null && !target.isDead)
		{
			target.OnMovePreview(args[0]);
		}
	}

	public void OnPreviewEnd()
	{
		if (target != null && !target.isDead)
		{
			target.OnMovePreviewEnd();
		}
	}
}
