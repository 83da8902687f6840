/// <summary>
/// At battle start creates a power of args[0], White at level 1 and Purple at any other level.
/// </summary>
public class Skill_StartCreatPower : ShipUnitSkill, IBattleStart
{
	public void OnBattleStart()
	{
		CreatePower(args[0], (this.shipUnitController.unitData.lv == 1) ? PowerColor.White : PowerColor.Purple, true, false);
		SkillTextFlow();
	}
}
