/// <summary>
/// When the unit loads full, loads a PowerAdded of args[0] into each cannon from GetShipCannons,
/// and the range highlight marks the same cannons.
/// </summary>
public class Skill_SupportAttack : ShipUnitSkill, ILoadFull, IRangeEffectUnit
{
	public void OnLoadFull()
	{
		foreach (ShipUnitController current in GetShipCannons())
		{
			current.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
		}
		SkillTextFlow();
	}

	public void OnLoadFullPreview()
	{
		foreach (ShipUnitController current in GetShipCannons())
		{
			current.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
		}
	}

	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		foreach (ShipUnitController current in GetShipCannons())
		{
			action(current);
		}
	}
}
