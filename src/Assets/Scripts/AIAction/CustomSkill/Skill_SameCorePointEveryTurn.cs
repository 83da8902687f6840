/*
 * Each player turn, sets the power core's weight to just the counter's value. The counter counts
 * down 6, 5, 4, 3, 2, 1 and then starts again at 6.
 */
using TMPro;
using UnityEngine;

public class Skill_SameCorePointEveryTurn : ShipUnitSkill, IPlayerTurnPre
{
    private TextMeshPro text;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        num.Value = 6;
        text = FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
        {
            text.text = num.Value.ToString();
        }
    }
    public void OnPlayerTurnPre()
    {
        Singleton<PowerManager>.Instance().powerCore.ClearWeight();
        Singleton<PowerManager>.Instance().powerCore.AddWeight(num.Value);
        if (text != null)
        {
            // The text shows the value used this turn, before the decrement below.
            text.text = num.Value.ToString();
        }
        num.Value--;
        if (num.Value == 0)
        {
            num.Value = 6;
        }
        SkillTextFlowSpecial();
    }
}
