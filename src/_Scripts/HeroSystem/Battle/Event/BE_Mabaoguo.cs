/// <summary>
/// Initialising the skill resets the battle round counter to 0. The event is marked over at the
/// first player turn pre in which the round exceeds 0.
/// </summary>
public class BE_Mabaoguo : BattleEventSkill, IPlayerTurnPre
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        BattleManager.Instance().round = 0;
    }

    public void OnPlayerTurnPre()
    {
        if (BattleManager.Instance().round > 0)
        {
            SetOver();
        }
    }
}
