/*
 * At player turn start, creates one energy of color args[0] if at least one neighboring cell is
 * empty. Each update compares the empty-neighbor count with the cached currentCount and swaps
 * between the active and normal sprite only when that count changes.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
/// <summary>
/// 玩家回合开始时，如果有相邻空格的话，生成1个{0}色的充能
/// </summary>
public class Skill_NoAroundCreate : ShipUnitSkill, IPlayerTurn, IUpdater, IRangeEffectSelfCell
{
	Sprite normalSprite;
	Sprite activeSprite;
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_forbidden_zone");
		activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_forbidden_zone_active");
	}
	public void OnPlayerTurn()
	{
		if (GetAroundEmptyCellCount() == 0)
		{
			return;
		}
		CreatePower((PowerColor)args[0]);
		SkillTextFlow();
	}

	public void OnUpdater()
	{
		if (currentCount == GetAroundEmptyCellCount())
		{
			return;
		}
		currentCount = GetAroundEmptyCellCount();
		if (currentCount != 0)
		{
			ChangeSprite(activeSprite);
		}
		else
		{
			ChangeSprite(normalSprite);
		}
	}

	/// <summary>
	/// Starts at -1 so the first update always differs from any real count and sets the sprite.
	/// </summary>
	private int currentCount = -1;

	public void OnRangeEffectSelfCell(Action<ShipCell> action)
	{
		GetAroundCellsAction((ShipCell cell) =>
		{
			if (cell.shipUnitController == null)
			{
				action.Invoke(cell);
			}
		});
	}
}
