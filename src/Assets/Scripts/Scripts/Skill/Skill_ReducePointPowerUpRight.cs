/// <summary>
/// When power loads into this unit, it creates a power one point lower in the same color. It also
/// loads args[0] of extra power into the Cannon found in the Vector2Int.left direction. The preview
/// does the same with preview calls.
/// </summary>
public class Skill_ReducePointPowerUpRight : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		// For example, a loaded 5 creates a new 5 - 1 = 4 of the same color.
		CreatePower(powerData.power - 1, powerData.powerColor, true, false);
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
		}, ShipUnitTag.Cannon, new UnityEngine.Vector2Int[]
		{
			UnityEngine.Vector2Int.left
		});
		SkillTextFlow();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		CreatePowerPreview(powerData.power - 1, powerData.powerColor);
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}, ShipUnitTag.Cannon, new UnityEngine.Vector2Int[]
		{
			UnityEngine.Vector2Int.left
		});
	}

	/// <summary>
	/// Highlights the same left-direction Cannon that both load handlers boost, so all three
	/// direction arrays have to stay identical.
	/// </summary>
	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			action(unit);
		}, ShipUnitTag.Cannon, new UnityEngine.Vector2Int[]
		{
			UnityEngine.Vector2Int.left
		});
	}
}
