/// <summary>
/// When power loads into this unit, deals args[0] damage from this ship to the opposite controller,
/// and the preview marks that damage. When OnCountDown fires, the unit removes itself from its
/// ship.
/// </summary>
public class Skill_SupportLoadDamage : ShipUnitSkill, IPowerLoaded, ICountDown
{
	public void OnCountDown()
	{
		this.shipController.RemoveUnit(this.shipUnitController);
	}

	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		DamageMaker damageMaker = new DamageMaker(OppositeController(), this.shipController, args[0], null);
		damageMaker.Damage(true);
		SkillTextFlow();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		OppositeController().SignDamagePreview(args[0]);
	}
}
