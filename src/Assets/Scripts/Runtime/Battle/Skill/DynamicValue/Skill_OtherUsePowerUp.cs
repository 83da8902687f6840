/*
 * Whenever any same-side unit uses its ability, every cannon to the left of this unit gets args[0]
 * extra power, and the optional animator fires its Tri trigger. OnRangeEffectSelfUnit lists the
 * units that can cause this: those whose skill implements IUse or that carry a Buff_Use.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
/// <summary>
/// 己方部件使用能力时，左方所有塔防部件增加参数1功力
/// </summary>
public class Skill_OtherUsePowerUp : ShipUnitSkill, IUseListener, IRangeEffectUnit, IRangeEffectSelfUnit
{
	Animator bg;
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		bg = FindModPartComponentByName<Animator>();
	}

	// 范围效果
	public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController unit in GetShipUnits())
		{
			if (unit.skill is IUse || unit.GetBuff<Buff_Use>() != null)
			{
				action.Invoke(unit);
			}
		}
	}


	// 范围效果
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		GetDirUnitsAction((ShipUnitController unit) =>
		{
			action.Invoke(unit);
		}, ShipUnitTag.Cannon, Vector2Int.left);
	}

	public void OnUseListener(ShipUnitController shipUnitController, Action action)
	{
		if (!IsSameFlag(shipUnitController))
		{
			return;
		}
		// Only the real path plays the animation; the preview path only adds preview power.
		if (bg != null)
		{
			bg.SetTrigger("Tri");
		}
		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		});
		SkillTextFlow();
	}

	public void OnUseListenerPreview(ShipUnitController shipUnitController, Action action)
	{
		if (!IsSameFlag(shipUnitController))
		{
			return;
		}
		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		});
	}
}
