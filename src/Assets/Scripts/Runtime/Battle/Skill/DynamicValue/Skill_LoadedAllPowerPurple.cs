/*
 * When energy is loaded into this unit, every cannon on the ship gets args[0] extra power, and an
 * optional child effect named Effect is switched on. The preview path adds the same power through
 * preview loads but leaves the effect alone. OnRangeEffectUnit exposes the same set of cannons.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.VFX;

/// <summary>
/// 本器件插入充能时，所有塔防部件增加参数1功力。
/// </summary>
public class Skill_LoadedAllPowerPurple : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
	VisualEffect visualEffect;
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		visualEffect = FindModPartComponentByName<VisualEffect>("Effect");
	}
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		foreach(ShipUnitController target in GetShipCannons())
		{
			target.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
		SkillTextFlow();
		// The effect may be absent, so it is null-checked. It is only switched on here, never off.
		if (visualEffect != null && !visualEffect.gameObject.activeSelf) visualEffect.gameObject.SetActive(true);
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		foreach (ShipUnitController target in GetShipCannons())
		{
			target.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	// 获得所有塔防
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController target in GetShipCannons())
		{
			action.Invoke(target);
		}
	}
}
