/*
 * At the start of each player turn, creates ten power and shows skill text.
 */
using UnityEngine;

/// <summary>
/// 每回合行动开始时生成十点能量
/// </summary>
public class Skill_DuelTen : ShipUnitSkill,IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        CreatePowers(10);
        SkillTextFlowSpecial();
    }
}
