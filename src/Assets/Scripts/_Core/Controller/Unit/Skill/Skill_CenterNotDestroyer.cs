/// <summary>
/// 该单位只有一个时， 该回合能量不会丢弃
/// </summary>
public class Skill_CenterNotDestroyer : ShipUnitSkill, IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        // Only a level 1 unit lowers PowerManager's powerInitNum, by one at each player turn init.
        if (shipUnitController.unitData.lv == 1)
        {
            Singleton<PowerManager>.Instance().powerInitNum--;
        }
    }
}
