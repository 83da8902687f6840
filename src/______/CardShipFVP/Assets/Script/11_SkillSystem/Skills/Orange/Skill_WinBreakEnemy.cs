/// <summary>
/// 战斗结束后敌方弹药槽会暂时变多一个
/// </summary>
public class Skill_WinBreakEnemy : ShipUnitSkill,IBattleStartPre,IBattleClear
{
    /// <summary>
    /// Starts each battle with a zero counter and marks the skill to drop its listeners when the
    /// battle clears.
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        num.Value = 0;
        battleClearSelfRemoveListener = true;
    }
    public void OnBattleClear()
    {
        // Passes the negative total to undo exactly what this battle added: two battle starts with
        // args[0] 1 give num 2 and a change of -2. shipData must be a PlayerShipData.
        if (num.Value > 0)
        {
            ((shipController.shipData as PlayerShipData)).SetMaxExchange_Battle(-num.Value);
            num.Value = 0;
        }

        NormalBattleDynamicRemoves();
    }
    #region 玩法

    protected override void SelfRemoveListenerBeforeBattleClear()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartPre, OnBattleStartPre);
    }
    public void OnBattleStartPre()
    {
        // num keeps the running total so that OnBattleClear can reverse it.
        num.Value += args[0];
        ((shipController.shipData as PlayerShipData)).SetMaxExchange_Battle(args[0]);
        //播放文本流
        SkillTextFlow();
    }
    #endregion 玩法


}
