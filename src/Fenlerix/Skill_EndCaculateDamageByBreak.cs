/*
 * Deals end-of-turn damage to the opposing ship equal to this enemy ship's break count, and keeps
 * a matching preview value the UI can show beforehand. OnInitController adds the preview to the
 * opposing controller's staticDamagePreviews and RemoveListener takes it out. OnPowerChange
 * recomputes the preview, and OnTurnCaculateEnd applies the real hit. OnEnemyTurn only plays a
 * yell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

//•	【观察者】[战斗开始]：当前船体缺口数。[持续]：敌方回合结算后，若船体的缺口值大于0，对敌方船体造成等同于缺口值的伤害。[觉醒]：“裂甲破盾，正是我的战斗方式。“
public class Skill_EndCaculateDamageByBreak:ShipUnitSkill, ITurnCaculateEnd,IPowerChange,IEnemyTurn
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The same DynamicValue instance is removed in RemoveListener, so add and remove must keep
        // referring to this one field.
        OppositeController().staticDamagePreviews.Add(damagePreview);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if(OppositeController() != null)
        {
            OppositeController().staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnTurnCaculateEnd()
    {
        int count = ((shipController as EnemyShipController).breakSystem.breakCount.Value);
            
        // A break count of zero deals no damage and shows no text.
        if (count >0)
        {
            DamageMaker damageMaker = new DamageMaker(OppositeController(), shipController, count);
            damageMaker.Damage();
            SkillTextFlowSpecial();
        }
    }

    private DynamicValue<int> damagePreview = new DynamicValue<int>(0);

    public void OnPowerChange()
    {
        // The preview adds the breaks predicted for this turn to the current ones. Example: 2
        // breaks now plus 1 predicted gives a preview of 3.
        int count = ((shipController as EnemyShipController).breakSystem.breakCount.Value)+HPBarPanel.CurrentBreakCountPreview(shipController);
        damagePreview.Value = count > 0 ? count : 0;
        // A predicted kill zeroes the preview.
        if (HPBarPanel.IsDeadPreview(shipController))
        {
            damagePreview.Value = 0;
        }
    }
    public void OnEnemyTurn()
    {
            // The yell is skipped in round 1 and during a break turn.
            if(Singleton<BattleManager>.Instance().round != 1 && !((shipController as EnemyShipController).breakSystem.breakTurn)){
                (shipController as EnemyShipController).AIController.Yell("CustomYell/508_1", "CustomYell/508_2", "CustomYell/508_3");
            }
    }
}
