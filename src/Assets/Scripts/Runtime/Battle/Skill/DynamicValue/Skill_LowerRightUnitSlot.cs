/*
 * On each player turn, lowers the rare value of one slot in each slotted unit that
 * GetDirUnitsAction yields to the right, once at level 1 and twice otherwise.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
/// <summary>
/// 玩家回合开始时，右方器件（有插槽）插槽中最右方的降一级，等级高于1时执行两次
/// </summary>
public class Skill_LowerRightUnitSlot : ShipUnitSkill, IPlayerTurn, IRangeEffectUnit
{
	public void OnPlayerTurn()
	{
		if (shipUnitController.unitData.lv == 1)
		{
			Lower();
			SkillTextFlow();
		}
		else
		{
			// Each Lower call rescans the slots, so the second pass may pick a different slot.
			Lower();
			Lower();
			SkillTextFlow();
		}
	}

	// 范围效果
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		GetDirUnitsAction((ShipUnitController unit) =>
		{
			if (unit.unitSlots.Count > 0)
			{
				action.Invoke(unit);
			}
		}, ShipUnitTag.NoLimit, Vector2Int.right);
	}

	private void Lower()
	{
		OnRangeEffectUnit((ShipUnitController unit) =>
		{
			int index = 0;
			for (int i = 0; i < unit.unitSlots.Count; i++)
			{
				// Using >= picks the highest rare and sends ties to the later slot, so rares
				// [2,3,3] give index 2.
				if (unit.unitSlots[i].rare >= unit.unitSlots[index].rare)
				{
					index = i;
				}
			}
			// A slot at rare 1 is left as it is, so rare never drops below 1.
			if (unit.unitSlots[index].rare > 1)
			{
				unit.unitSlots[index].SetRare(unit.unitSlots[index].rare - 1);
			}
		});
	}
}
