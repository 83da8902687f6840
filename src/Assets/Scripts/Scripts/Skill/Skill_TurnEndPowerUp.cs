/// <summary>
/// On use raises each White power in hand by args[0]. The preview raises only previewed powers
/// whose color and power are both shown.
/// </summary>
public class Skill_TurnEndPowerUp : ShipUnitSkill, IUse
{
	public void OnUse()
	{
		foreach (EnergyData current in Singleton<PowerManager>.Instance().GetHandPowers())
		{
			if (current.powerColor == PowerColor.White)
			{
				current.power += args[0];
			}
		}
		SkillTextFlow();
	}

	public void OnUsePreview()
	{
		foreach (EnergyDataPreview current in Singleton<PowerManager>.Instance().GetHandPowersPreview())
		{
			if (current.showPowerColor && current.showPower && current.powerColor == PowerColor.White)
			{
				current.power += args[0];
			}
		}
	}
}
