/*
 * On full charge, creates a white value-9 energy and counts the trigger against the current round;
 * when the next round's player turn starts, that count becomes slots added to this unit.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 充能充满后，生成9充能，并且下回合为本器件增加插槽
/// </summary>
public class Skill_LoadFullCreateNineAddSlot : ShipUnitSkill, ILoadFull, IPlayerTurnPre
{
	Dictionary<int, int> dic = new Dictionary<int, int>();

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);

		dic.Clear();
	}

	public void OnLoadFull()
	{
		CreatePower(9, PowerColor.White);
		SkillTextFlow();
		int round = Singleton<BattleManager>.Instance().round;
		// Two fills in round 3 leave dic[3] = 2, so the round-4 turn start adds two slots.
		if (!dic.ContainsKey(round))
		{
			dic.Add(round, 1);
		}
		else dic[round]++;
	}

	public void OnLoadFullPreview()
	{
		CreatePowerPreview(9, PowerColor.White);
	}

	public void OnPlayerTurnPre()
	{
		foreach (var kvp in dic)
		{
			if (kvp.Key == Singleton<BattleManager>.Instance().round - 1)
			{
				for (int i = 0; i < kvp.Value; i++)
				{
					shipUnitController.AddSlotInBattle(args[0]);
				}
				SkillTextFlow();
				break;
			}
		}
	}
}
