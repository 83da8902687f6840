/// <summary>
/// 战斗结束后，你手牌中的能源+1
/// </summary>
public class Skill_WinPowerPointUp : ShipUnitSkill, IWin
{
    #region 玩法

    public void OnWin(DamageMaker damageMaker)
    {
        var data = Singleton<PowerManager>.Instance().GetHandPowers();

        // Adds one to the power of each item GetHandPowers returns; with an empty hand only the
        // skill text plays.
        foreach (var v in data)
        {
            v.power++;
        }
        //播放文本流
        SkillTextFlow();
    }
    #endregion 玩法
}
