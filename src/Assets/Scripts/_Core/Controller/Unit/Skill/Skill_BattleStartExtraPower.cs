/// <summary>
/// 战斗开始时，额外拥有X点能量
/// </summary>
/// 附加上此技能的单位
/// X为能量颜色
public class Skill_BattleStartExtraPower : ShipUnitSkill, IBattleStart
{
    public void OnBattleStart()
    {
        // Creates args[0] powers of color args[1]. With args[0] at zero or below none are made,
        // yet the text still flows.
        for (int i = 0; i < args[0]; i++)
        {
            CreatePower((PowerColor)args[1]);
        }
        SkillTextFlow();
    }
}
