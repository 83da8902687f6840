/*
 * Adds a PowerExtra entry whose value is computed on demand: args[0] when the opposing side's
 * total in the battle result info is zero, otherwise 0.
 */
using UnityEngine;

public class Skill_PowerDoubleWhenEnemyNoPower : ShipUnitSkill
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        PowerData powerData = new PowerData(PowerDataType.PowerExtra, 0);
        shipUnitController.LoadPower(powerData, true);
        // With no battle result info yet, the function returns args[0]. isPlayer decides which
        // total counts as the opposing side: a player unit with enemyTotal 0 returns args[0], and
        // with enemyTotal 4 it returns 0.
        powerData.powerExtraFunc = (data)=>
        {
            var bInfo = GetBattleResultInfo();
            if (bInfo == null)
                return args[0];
            else
            {
                if (isPlayer)
                {
                    if (bInfo.enemyTotal == 0)
                    {
                        return args[0];
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    if (bInfo.playerTotal == 0)
                    {
                        return args[0];
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        };
    }
}
