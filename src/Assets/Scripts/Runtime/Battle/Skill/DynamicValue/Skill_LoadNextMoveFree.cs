/*
 * Before battle starts, raises the player ship's max move by args[0] and records that amount in
 * num, while count tracks how much of it is still unspent. Move decreases on this ship reduce
 * count. At battle clear, the unspent count is taken off current moves and num off max moves.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 战斗开始前，最大步数增加参数1，战斗结束时扣除
/// </summary>
public class Skill_LoadNextMoveFree : ShipUnitSkill, IBattleStartPre, IBattleClear, IMoveNumChange
{
	private DynamicValue<int> count = new DynamicValue<int>();

	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		// Both counters start at zero each battle, so the clear step undoes only this battle's
		// bonus.
		num.Value = 0;
		count.Value = 0;
		battleClearSelfRemoveListener = true;
	}

	public void OnBattleClear()
	{
		if (count.Value > 0)
		{
			(shipController.shipData as PlayerShipData).SetMove_Battle(-count.Value);
		}
		if (num.Value > 0)
		{
			(shipController.shipData as PlayerShipData).SetMaxMove_Battle(-num.Value);
			num.Value = 0;
		}
		NormalBattleDynamicRemoves();
	}

	protected override void SelfRemoveListenerBeforeBattleClear()
	{
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartPre, OnBattleStartPre);
	}

	public void OnBattleStartPre()
	{
		num.Value += args[0];
		count.Value += args[0];
		(shipController.shipData as PlayerShipData).SetMaxMove_Battle(args[0]);
		SkillTextFlow();
	}

	// 步数事件
	public void OnMoveNumChange(ShipData shipData, int offset)
	{
		if (shipData != this.shipData)
		{
			return;
		}
		if (offset >= 0)
		{
			return;
		}

		if (count.Value > 0)
		{
			// With a bonus of 2 and one move spent, count drops to 1, so the clear step removes 1
			// move and 2 max moves.
			count.Value += offset;
		}
	}

	public void OnMoveNumChangePreview(ShipData shipData, int offset)
	{
	}
}
