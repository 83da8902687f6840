/*
 * At the player turn, only when the battle round equals 2, the skill creates 9 power of the color
 * in args[0], plays the skill text and shows the model part found at init.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 生成X色能量，第2回合生成
/// </summary>
public class Skill_CreatePowerRound2 : ShipUnitSkill, IPlayerTurn
{
    /// <summary>
    /// Looked up once in OnInitController; it stays null if the model has no matching part, and
    /// activation is then skipped.
    /// </summary>
    GameObject light;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        light = FindModPartByName("1");
    }
    public void OnPlayerTurn()
    {
        if (IsBattleRoundEqualTo(2))
        {
            CreatePower(9, (PowerColor)args[0]);
            SkillTextFlow();
            if (light != null)
            {
                light.gameObject.SetActive(true);
            }
        }
    }

}
