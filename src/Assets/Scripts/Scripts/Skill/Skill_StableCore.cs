/// <summary>
/// When the unit loads full, creates a Purple power of args[0]. The preview creates the same power.
/// </summary>
public class Skill_StableCore : ShipUnitSkill, ILoadFull
{
	public void OnLoadFull()
	{
		CreatePower(args[0], PowerColor.Purple, true, false);
		SkillTextFlow();
	}

	public void OnLoadFullPreview()
	{
		CreatePowerPreview(args[0], PowerColor.Purple);
	}
}
