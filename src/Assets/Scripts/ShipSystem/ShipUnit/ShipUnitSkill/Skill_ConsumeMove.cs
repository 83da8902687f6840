/*
 * At the start of each player turn, after the pre-turn step, takes one move point from the
 * opposite side if it has any. Otherwise the enemy AI yells and ReplaceUnit is called with 92045
 * at this unit's coordinates.
 */
using UnityEngine;

/// <summary>
/// 回合开始时消耗对方1点移动力，对方移动力不足时将自身替换为其他单位
/// </summary>
public class Skill_ConsumeMove : ShipUnitSkill,IPlayerTurnPreAfter
{
    public void OnPlayerTurnPreAfter()
    {
        if (OppositeData().currentMove>0)
        {
            OppositeData().SetMove_Battle(-1);
            SkillTextFlowSpecial();
        }
        else
        {
            
            ((EnemyShipController) shipController).AIController.Yell("CustomYell/704_1",1f);
            ((EnemyShipController) shipController).ReplaceUnit(92045, 1, shipUnitController.coor, null);
        }
        
    }
}
