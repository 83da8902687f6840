/*
 * Counts each equal battle result and shows the count as "count/args[0]" on a "Text" part when one
 * is found. When the count reaches args[0], the enemy AI surrenders with its own surrender text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class Skill_LovePeace:ShipUnitSkill,IEqualListener,IBattleStart 
{
    DynamicValue<int> equalCount = new DynamicValue<int>(0);
    TextMeshPro text;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(equalCount);
        text = FindModPartComponentByName<TextMeshPro>("Text");
        // The text part may be absent, so every write checks for null.
        if (text!=null)
        {
            text.text = equalCount.Value + "/" + args[0];
        }
    }
    public void OnEqualListener(BattleResultInfo battleResultInfo)
    {
        equalCount.Value++;
        // The test uses ==, so the surrender is set once, at exactly args[0]. Counting continues
        // after that.
        if (equalCount.Value == args[0])
        {
            (shipController as EnemyShipController).AIController.SetSurrenderString("CustomYell/Surrender_410");
            (shipController as EnemyShipController).AIController.surrender = true;
        }
        if (text != null)
        {
            text.text = equalCount.Value + "/" + args[0];
        }
        SkillTextFlowSpecial("SkillTextFlow/Equal");
    }
    public void OnBattleStart()
    {
        SkillTextFlowSpecial();
    }
}
