/// <summary>
/// On use, a level 1 unit passes args[0] to SetCurrentShield_Battle, and any other level passes
/// maxShield.
/// </summary>
public class Skill_RecoverShieldByUse : ShipUnitSkill, IUse
{
	public void OnUse()
	{
		if (this.shipUnitController.unitData.lv == 1)
		{
			this.shipData.SetCurrentShield_Battle(args[0]);
		}
		else
		{
			this.shipData.SetCurrentShield_Battle(this.shipData.maxShield);
		}
		SkillTextFlow();
	}

	public void OnUsePreview()
	{
		if (this.shipUnitController.unitData.lv == 1)
		{
			this.shipController.SignShieldHealPreview(args[0]);
		}
		else
		{
			// The preview heal is the shield still missing: for example, maxShield 10 and
			// currentShield 4 preview a heal of 6.
			this.shipController.SignShieldHealPreview(this.shipData.maxShield - this.shipData.currentShield);
		}
	}
}
