/// <summary>
/// When power loads into this unit, calls the parameterless CreatePower, or CreatePowerPreview in
/// the preview pass, without passing the loaded power's value or color.
/// </summary>
public class Skill_ReplacePower : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		CreatePower();
		SkillTextFlow();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		CreatePowerPreview();
	}
}
