/// <summary>
/// When a unit that passes IsSameFlag and IsTargetSameLine receives added power, this unit loads an
/// extra args[0] of power into itself. The preview handler runs the same checks with
/// LoadPowerPreview and shows no skill text. The range highlight covers Cannon units on this unit's
/// row.
/// </summary>
public class Skill_PowerUpByPowerAdded : ShipUnitSkill, IPowerAddedAdd, IRangeEffectSelfUnit
{
	public void OnPowerAddedAdd(PowerData powerData, int add)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (IsTargetSameLine(powerData.shipUnitController))
		{
			// The boost goes to this skill's own unit, not to the unit that received power, and
			// the add amount is not used.
			this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
			SkillTextFlow();
        }
	}

	public void OnPowerAddedAddPreview(PowerData powerData, int add)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (IsTargetSameLine(powerData.shipUnitController))
		{
			this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
	}

	public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
	{
		foreach (ShipUnitController current in GetShipUnitsByLine(this.shipUnitController.coor.y))
		{
			if (current.shipUnitTag == ShipUnitTag.Cannon)
			{
                action(current);
            }
        }
    }
}
