/*
 * Turns damage its own ship took in a battle line into extra power at the next player turn start.
 * The turn-calculation hook stores the amount. OnPlayerTurnPre loads it, shows it on the label and
 * resets it to 0.
 */
using TMPro;
using UnityEngine;
/// <summary>
/// 反击 玩家为自己增加能量
/// </summary>
public class Skill_StrikeBackPlayer : ShipUnitSkill, IPlayerTurnPre, ITurnCaculate_Damaged
{
    int damage;
    TextMeshPro text;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        text = FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
        {
            text.text = "0";
        }
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        // Only damage from a battle line that targets this ship and passes IsBattleInfoLine
        // counts.
        if (damageMaker.battleResultInfo != null && damageMaker.target == shipController && IsBattleInfoLine(damageMaker.battleResultInfo))
        {
            // Overwrites rather than sums, so only the last qualifying hit in a calculation is
            // kept.
            this.damage = damage;
            SkillTextFlow();
        }
    }

    public void OnPlayerTurnPre()
    {
        // Runs even with no hit, then loading an extra of 0.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, damage), false);
        if (text != null)
        {
            text.text = damage.ToString();
        }
        damage = 0;
    }
}
