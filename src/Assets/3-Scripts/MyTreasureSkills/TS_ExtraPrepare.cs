/*
 * At each battle start, creates args[0] cores and flashes the treasure.
 */
using UnityEngine;

/// <summary>
/// 战斗开始时#核心
/// </summary>
public class TS_ExtraPrepare : TreasureSkill, IBattleStart
{
    public void OnBattleStart()
    {
        CreatePowers(args[0]);
        Blink();
    }
}
