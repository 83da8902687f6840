/*
 * When a battle starts or ends, sets the power manager so the energy bar starts at one cell and
 * refills only one cell each turn, then shows skill text.
 */
using UnityEngine;

/// <summary>
/// 战斗开始和结束战后时能量槽回到一格容量，且每回合开始时能量根只自动恢复一格能量
/// </summary>
public class Skill_BattleEnergyOnlyOne : ShipUnitSkill,IBattleStartEndAfterOver
{
    public void OnBattleStartEndAfterOver()
    {
        Singleton<PowerManager>.Instance().powerInitNum = 1;
        Singleton<PowerManager>.Instance().powerNumEveryTurn = 1;
        SkillTextFlowSpecial();
    }
}
