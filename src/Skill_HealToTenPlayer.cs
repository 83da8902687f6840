using UnityEngine;

/// <summary>
/// Before each player turn, tops HP up to the next multiple of ten, but only while that multiple
/// still lies within max HP by tens.
/// </summary>
public class Skill_HealToTenPlayer : ShipUnitSkill, IPlayerTurnPreAfter
{
    public void OnPlayerTurnPreAfter()
    {
        int Residual = shipData.currentHP % 10;
        int sub = shipData.currentHP / 10;
        int full = shipData.maxHP / 10;

        // Example: currentHP 37, maxHP 50 gives Residual 7, sub 3, full 5, so 3 is passed; at 47
        // with max 45, full 4 equals sub 4 and nothing happens.
        if (Residual > 0 && full > sub)
        {
            shipData.SetHP_Battle(10 - Residual);
            SkillTextFlow();
        }
    }
}
