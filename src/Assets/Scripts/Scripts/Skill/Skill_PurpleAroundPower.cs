/// <summary>
/// When a Cannon passes IsSameFlag and IsAound and loads Purple power, that Cannon gets a further
/// PowerExtra of args[0]. The preview twin repeats every check and calls LoadPowerPreview instead.
/// </summary>
public class Skill_PurpleAroundPower : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (powerData.powerColor != PowerColor.Purple)
		{
			return;
		}
		if (!IsAound(powerData.shipUnitController))
		{
			return;
		}
		// The extra load goes to the Cannon that loaded the Purple power, not to this skill's
		// unit.
		if (powerData.shipUnitController != null && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
		{
			powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
			SkillTextFlow();
        }
	}

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.powerColor != PowerColor.Purple)
        {
            return;
        }
        if (!IsAound(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController != null && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    /// <summary>
    /// Passes the caller's action to each Cannon that GetAroundUnitsAction yields, so the highlight
    /// uses the same Cannon filter as the load handlers.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(delegate (ShipUnitController unit)
        {
            action(unit);
        }, ShipUnitTag.Cannon);
    }
}
