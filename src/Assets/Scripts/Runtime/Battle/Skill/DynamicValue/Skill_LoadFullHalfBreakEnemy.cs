/*
 * On full charge, breaks args[0] layers through the enemy ship's break system; the preview only
 * marks that break damage.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 充能器满时，击破敌方参数1层护盾
/// </summary>
public class Skill_LoadFullHalfBreakEnemy : ShipUnitSkill, ILoadFull
{
	public void OnLoadFull()
	{
		Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
		SkillTextFlow();
	}
	public void OnLoadFullPreview()
	{
		Singleton<BattleManager>.Instance().enemyShip.SignBreakDamagePreview(args[0]);
	}
}
