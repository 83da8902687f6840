/*
 * At battle start, adds args[0] added power to each ship cannon whose unit id is in the fixed list
 * checked by OnRangeEffectUnit. Cannons with any other id are left alone.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
/// <summary>
/// 战斗开始时，主炮、入侵炮、导弹炮和伽玛炮增加参数1功力。
/// </summary>
public class Skill_PowerBaseCannon : ShipUnitSkill, IBattleStart, IRangeEffectUnit
{
	public void OnBattleStart()
	{
		OnRangeEffectUnit((ShipUnitController cannon) =>
		{
			cannon.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
		});
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController target in GetShipCannons())
		{
			if (target.unitData.id == 11001 ||
				target.unitData.id == 11002 ||
				target.unitData.id == 21001 ||
				target.unitData.id == 21002 ||
				target.unitData.id == 21003)
			{
				action.Invoke(target);
			}
		}
	}
}
