/// <summary>
/// When this unit loads power, passes args[0] to SetCurrentShield_Battle on the ship data. The
/// preview only marks an args[0] shield heal on the ship controller.
/// </summary>
public class Skill_RecoverShield : ShipUnitSkill, ILoadPower
{
	public void OnLoadPower(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		this.shipData.SetCurrentShield_Battle(args[0]);
		SkillTextFlow();
	}

	public void OnLoadPowerPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		this.shipController.SignShieldHealPreview(args[0]);
	}
}
