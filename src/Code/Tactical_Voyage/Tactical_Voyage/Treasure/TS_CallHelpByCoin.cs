/*
 * At the start of a boss battle, deals half of the wanted process's starCoin as damage to the
 * enemy ship.
 */
using UnityEngine;

public class TS_CallHelpByCoin : TreasureSkill, IBattleStart
{
    public void OnBattleStart()
    {
        if (Singleton<BattleManager>.Instance().enemyType == EnemyType.Boss)
        {
            // The cast truncates, so 7 star coins give 3 damage. A single star coin gives 0, which
            // skips both the damage and the blink.
            var num = (int)(Singleton<WantedManager>.Instance().wantedProcess.starCoin / 2.0f);
            if (num > 0)
            {
                var damageMaker = new DamageMaker(Singleton<BattleManager>.Instance().enemyShip,
                    shipController,
                    num);

                damageMaker.Damage();
                Blink();
            }
        }
    }
}
