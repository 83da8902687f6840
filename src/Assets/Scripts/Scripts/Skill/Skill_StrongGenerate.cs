/// <summary>
/// On use creates a power of args[0], Purple when the unit is level 2 and White at any other level.
/// The preview mirrors this.
/// </summary>
public class Skill_StrongGenerate : ShipUnitSkill, IUse
{
	private Buff_Use buff;

	public void OnUse()
	{
		PowerColor color = PowerColor.White;
		if (this.shipUnitController.unitData.lv == 2)
		{
			color = PowerColor.Purple;
		}
		CreatePower(args[0], color, true, false);
	}

	public void OnUsePreview()
	{
		PowerColor color = PowerColor.White;
		if (this.shipUnitController.unitData.lv == 2)
		{
			color = PowerColor.Purple;
		}
		CreatePowerPreview(args[0], color);
	}
}
