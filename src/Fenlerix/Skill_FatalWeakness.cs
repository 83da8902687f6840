/*
 * Registers DamagedMul with every power data line container of its ship. It adds 1 to the damage
 * taken on the line at this unit's row and 0 elsewhere. RemoveBattleSkill unregisters the same
 * delegate, and OnLose only shows text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Skill_FatalWeakness : ShipUnitSkill, ILose
{
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		foreach (KeyValuePair<int, PowerDataLineContainer> item in shipController.powerDataLineContainers)
		{
			item.Value.AddDamagedMuls(DamagedMul);
		}
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		if (!(shipController == null))
		{
			foreach (KeyValuePair<int, PowerDataLineContainer> item in shipController.powerDataLineContainers)
			{
				item.Value.RemoveDamagedMuls(DamagedMul);
			}
		}
	}

	private int DamagedMul(PowerDataLineContainer powerDataLineContainer)
	{
		// Once this unit is removed, it no longer adds damage.
		if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
		{
			return 0;
		}
		// The unit's row (coor.y) picks the one line that is affected.
		if (powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
		{
			return 1;
		}
		return 0;
	}

	public void OnLose(DamageMaker damageMaker)
	{
		SkillTextFlowSpecial();
	}
}
