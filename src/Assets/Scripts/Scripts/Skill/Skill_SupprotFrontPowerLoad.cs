/// <summary>
/// When a Cannon that passes IsSameFlag and IsTargetSameLine loads power, loads a further
/// PowerExtra of args[0] into that Cannon. The preview repeats all three checks and calls
/// LoadPowerPreview.
/// </summary>
public class Skill_SupprotFrontPowerLoad : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (!IsTargetSameLine(powerData.shipUnitController))
		{
			return;
		}
		if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
		{
			return;
		}
		// The boost goes to the Cannon that loaded, not to this skill's unit.
		powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
		SkillTextFlow();
	}

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsTargetSameLine(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }


    /// <summary>
    /// Highlights the Cannons on this unit's row, read from coor.y, which are the units the load
    /// handlers can boost.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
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
