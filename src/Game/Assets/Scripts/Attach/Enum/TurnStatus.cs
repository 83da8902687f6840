/// <summary>
/// Battle phases BattleStart 0 to BattleEnd 10; inserting members renumbers later phases.
/// </summary>
public enum TurnStatus
{
    BattleStart,
    EnemyTurnPre,
    EnemyTurn,
    EnemyTurnEnd,
    PlayerTurnPre,
    PlayerTurn,
    PlayerTurnEnd,
    TurnCaculatePre,
    TurnCaculate,
    TurnCaculateEnd,
    BattleEnd


}
