/*
 * Sets the equal-break flag in Define.defineValue, and does so only when the added treasure is
 * this skill's own.
 */
using UnityEngine;
using UnityEngine.Events;
using static Xft.XWeaponTrail;

/// <summary>
/// 破击点发动一次后，就能【备空】超次数
/// </summary>
public class TS_EqualBreak : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
            Define.defineValue.equalBreak = true;
    }
}
