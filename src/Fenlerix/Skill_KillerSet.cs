/*
 * At each player turn start, places unit 92060 at this unit's level into a random empty cell on
 * the opposing ship. The opposing ship is cast to PlayerShipController to do this. The range hook
 * highlights those empty cells.
 */
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;
using Utils;

//[观察者] [最初]:玩家回合开始，随机投降默认1级【雇佣刺客】到对面一个空格中。[输出]：无。[持续]：无。[额外效果] :无。[觉醒]：“有雇主就不做违法的事哦。”
public class Skill_KillerSet : ShipUnitSkill, IPlayerTurnPre,IRangeEffectCell
{
    public void OnPlayerTurnPre()
    {
        var emptys = GetOppositeEmptyCells();
        // With no empty cell, nothing is placed and no text is shown.
        if (emptys.Count > 0)
        {
            ShipCell shipCell = emptys.GetRandom();
            ((OppositeShip() as PlayerShipController)).ReplaceUnit(92060, shipUnitController.unitData.lv, shipCell.coor, true);
            SkillTextFlowSpecial();
        }
    }
    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        foreach (ShipCell item in OppositeShip().shipData.GetEmptyShipCells())
        {
            action.Invoke(item);
        }
    }
}
