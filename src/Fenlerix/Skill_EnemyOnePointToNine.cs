/*
 * At each player turn start, adds single-value energy points until the player's hand holds nine.
 */
using UnityEngine;
using UnityEngine.Events;

//【玩家回合开始】：自动填充玩家手中的能量点，将能量点填充到9个。[觉醒]：“用充足的准备打一场有计划的战斗是我的流行。”
public class Skill_EnemyOnePointToNine:ShipUnitSkill,IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        // Example: 6 in hand gives three CreatePower calls.
        for (int i = Singleton<PowerManager>.Instance().GetHandPowersNum(); i < 9; i++)
        {
            CreatePower(1);
        }
        SkillTextFlowSpecial();
    }
}
