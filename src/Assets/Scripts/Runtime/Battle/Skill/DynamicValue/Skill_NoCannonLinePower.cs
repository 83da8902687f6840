/*
 * Before the player turn, if this unit's row holds no cannon, every cannon on the ship gets
 * args[0] extra power.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

/// <summary>
/// 玩家回合开始时，本行无塔防部件，所有塔防部件增加参数1功力
/// </summary>
public class Skill_NoCannonLinePower : ShipUnitSkill, IPlayerTurnPre, IRangeEffectErrorUnit, IRangeEffectUnit
{
	/// <summary>
	/// Set by the error-range pass when a cannon sits in this row, which makes the normal range
	/// pass show nothing. The normal pass reads whatever value the last error pass left.
	/// </summary>
	private bool rangeError = false;

	public void OnPlayerTurnPre()
	{
		if (GetShipCannonsByLine(shipUnitController.coor.y).Count == 0)
		{
			foreach (ShipUnitController unit in GetShipCannons())
			{
				unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
			}
			SkillTextFlow();
		}
	}

	public void OnRangeEffectErrorUnit(Action<ShipUnitController> action)
	{
		rangeError = false;
		Vector2Int coor = shipUnitController.coor;
		foreach (ShipUnitController target in GetShipCannonsByLine(coor.y))
		{
			action.Invoke(target);
			rangeError = true;
		}
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		if (rangeError)
		{
			return;
		}
		foreach (ShipUnitController target in GetShipCannons())
		{
			action.Invoke(target);
		}
	}
}
