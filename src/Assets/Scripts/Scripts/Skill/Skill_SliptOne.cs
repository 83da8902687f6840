/// <summary>
/// Splits a power loaded into this unit into two new powers of the same color: one of power minus
/// one and one of 1.
/// </summary>
public class Skill_SliptOne : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		// For example, a loaded 6 becomes a 5 and a 1, and a loaded 1 becomes a 0 and a 1.
		CreatePower(powerData.power - 1, powerData.powerColor, true, false);
		CreatePower(1, powerData.powerColor, true, false);
		SkillTextFlow();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		CreatePowerPreview(powerData.power - 1, powerData.powerColor);
		CreatePowerPreview(1, powerData.powerColor);
	}
}
