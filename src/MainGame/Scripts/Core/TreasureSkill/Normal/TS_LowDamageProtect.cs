/*
 * At battle start, registers ProtectDamage as a damaged-replace callback on each of the ship's
 * line containers. OnTurnCaculate_Damaged only flashes when such low damage, from a battle result,
 * hits this ship.
 */
using System.Collections.Generic;

public class TS_LowDamageProtect : TreasureSkill, ITurnCaculate_Damaged, IBattleStart
{

    public void OnBattleStart()
    {
        foreach (KeyValuePair<int, PowerDataLineContainer> pair in shipController.powerDataLineContainers)
        {
            pair.Value.AddDamagedReplaces(ProtectDamage);
        }
    }

    int ProtectDamage(PowerDataLineContainer powerDataLineContainer, int result)
    {
        // With args[0] = 3, results 0 through 3 become 1 and a result of 4 stays 4.
        if (result <= args[0])
        {
            return 1;
        }
        return result;
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        if (damageMaker.battleResultInfo != null && damageMaker.target == shipController && damage <= args[0])
            //伤害不变，保护最低伤害1点
            Blink();
    }

}
