/*
 * Each enemy turn resets a timer and the num flag. Once 30 seconds have passed, num is set to 1 so
 * the check fires only once per enemy turn, and the yell plays only if it is then the player's
 * turn.
 */
using UnityEngine;

public class AIC_Sleep : AIController, IEnemyTurn, IUpdater
{
    private float time;

    public void OnEnemyTurn()
    {
        time = 0;
        num.Value = 0;
    }

    public void OnUpdater()
    {
        time += Time.deltaTime;
        if (time >= 30 && num.Value == 0)
        {
            num.Value = 1;
            if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
            {
                return;
            }
            Yell("CustomYell/102_1", 1);
        }
    }
}
