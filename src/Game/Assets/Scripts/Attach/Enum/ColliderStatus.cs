/// <summary>
/// Results of a player-enemy clash: wins for either side, their no-defence variants, equal, and
/// nill.
/// </summary>
public enum ColliderStatus
{
    nill, playerWin, playerWinNoDefence, enemyWin, enemyWinNoDefence, equal
}
