/*
 * Keeps a counter x in the DY dynamic value, paired with a preview copy. Each load into this unit
 * raises x by args[0] and refreshes the optional text. After the player turn, each cannon to the
 * left gets x extra power, so with args[0] = 2 and three loads from a start of 0, those cannons
 * gain 6.
 */
using UnityEngine;
using System;
using TMPro;

/// <summary>
/// 玩家回合结束时，左方塔防部件增加x功力
/// 本器件插入充能时，x增加参数1
/// </summary>
public class Skill_PowerBackAndByLoad : ShipUnitSkill, IPlayerTurnAfter, IPowerLoaded, IRangeEffectUnit
{
	private DynamicValue<int> d;
	private DynamicValue<int> dPreview = new DynamicValue<int>();
	TextMeshPro text;
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		d = dynamicValues["DY"];
		SignInDynamicValuePair(d, dPreview);
		text = FindModPartComponentByName<TextMeshPro>("Text");
		if (text != null)
		{
			text.text = d.Value.ToString();
		}
	}

	public void OnPlayerTurnAfter()
	{
		OnRangeEffectUnit((ShipUnitController unit) => {
			unit.LoadPower(new PowerData(PowerDataType.PowerExtra, d.Value));
		});
		SkillTextFlow();
	}

	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		d.Value += args[0];
		if (text != null)
		{
			text.text = d.Value.ToString();
		}
		SkillTextFlow();
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		// The preview raises only the paired copy and leaves x and the text untouched.
		dPreview.Value += args[0];
	}

	// 范围效果
	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		GetDirUnitsAction((ShipUnitController unit) =>
		{
			action.Invoke(unit);
		}, ShipUnitTag.Cannon, Vector2Int.left);
	}
}
