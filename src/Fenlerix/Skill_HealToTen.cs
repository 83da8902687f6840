/*
 * After each player turn start, heals the ship up to the next multiple of ten, as long as that
 * step stays within max HP.
 */
using UnityEngine;
using UnityEngine.Events;

//•	【机械】[玩家回合开始之后]：船体HP升级恢复到下一个10的倍数。[觉醒]：""""稳健即安全…正确的划分！"""
public class Skill_HealToTen:ShipUnitSkill,IPlayerTurnPreAfter
{
    public void OnPlayerTurnPreAfter()
	{
        int cur = shipData.currentHP % 10;
        int newHP = shipData.currentHP / 10;
        int maxNewHP = shipData.maxHP / 10;
        // Example: HP 23 with max 40 heals 7 to 30. HP 33 with max 38 does nothing.
        if(cur>0 && maxNewHP>newHP)
        {
            shipData.SetHP_Battle(10 - cur);
            SkillTextFlowSpecial();
        }
	}
}
