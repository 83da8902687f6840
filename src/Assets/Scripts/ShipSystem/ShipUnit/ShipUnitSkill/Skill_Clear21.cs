/*
 * Whenever power changes, checks each battle result line. A player total over 21 puts one Sleep
 * stack on the opposite-side cannons in the player's line, and an enemy total over 21 puts one on
 * its own cannons in the enemy's line. During preview it writes preview Sleep counts instead.
 */
using UnityEngine;

/// <summary>
/// 对正对点数超出21点的火炮附加N层休眠
/// </summary>
public class Skill_Clear21 : ShipUnitSkill,IPowerChange
{
    public void OnPowerChange()
    {
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            // The real pass runs only outside preview and shows skill text once for each line that
            // goes over 21.
            foreach (var battleResultInfo in Singleton<BattleManager>.Instance().battleResultInfos)
            {
                if (battleResultInfo.Value.playerTotal>21)
                {
                    foreach (var cannon in GetOppositeCannonsByLine(battleResultInfo.Value.playerLine))
                    {
                        // Stacks add up: if a line reports a total of 23 on two successive calls,
                        // those cannons end up with 2 stacks.
                        cannon.AddBuff<Buff_Sleep>().count.Value += 1;
                    }
                    SkillTextFlow();
                }
                if (battleResultInfo.Value.enemyTotal > 21)
                {
                    foreach (var cannon in GetShipCannonsByLine(battleResultInfo.Value.enemyLine))
                    {
                        cannon.AddBuff<Buff_Sleep>().count.Value += 1;
                    }
                    ((EnemyShipController) shipController).AIController.Yell(new []{"CustomYell/805_1","CustomYell/805_2","CustomYell/805_3"});
                    SkillTextFlow();
                }
            }
        }
        else
        {
            foreach (var battleResultInfo in Singleton<BattleManager>.Instance().battleResultInfos)
            {
                if (battleResultInfo.Value.playerTotal>21)
                {
                    foreach (var cannon in GetOppositeCannonsByLine(battleResultInfo.Value.playerLine))
                    {
                        var buffSleep = cannon.AddBuffPreview<Buff_Sleep>();
                        // Preview only ensures at least one stack is shown, so repeated preview
                        // passes do not inflate the count.
                        if (buffSleep.countPreview.Value == 0)
                        {
                            buffSleep.countPreview.Value = 1;
                        }
                    }
                }
                if (battleResultInfo.Value.enemyTotal > 21)
                {
                    foreach (var cannon in GetShipCannonsByLine(battleResultInfo.Value.enemyLine))
                    {
                        var buffSleep = cannon.AddBuffPreview<Buff_Sleep>();
                        if (buffSleep.countPreview.Value == 0)
                        {
                            buffSleep.countPreview.Value = 1;
                        }
                    }
                }
            }
        }
    }
}
