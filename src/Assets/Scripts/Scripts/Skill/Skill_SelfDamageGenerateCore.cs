/// <summary>
/// On use, deals args[0] damage to its own ship through DamageMaker and then creates a power. The
/// preview marks that damage and the power.
/// </summary>
public class Skill_SelfDamageGenerateCore : ShipUnitSkill, IUse
{
	public void OnUse()
	{
		DamageMaker damageMaker = new DamageMaker(this.shipController, this.shipController, args[0], null);
		damageMaker.Damage(true);
		CreatePower();
		SkillTextFlow();
	}

	public void OnUsePreview()
	{
		this.shipController.SignDamagePreview(args[0]);
		CreatePowerPreview();
	}
}
