/*
 * Ends in a countdown strike: when the countdown buff finishes, a damage of args[0] is made
 * involving the player ship. A second damage then hits this ship for its full current HP.
 * damagePreview sits in the opposite controller's static previews from init until RemoveListener,
 * and is refreshed at player turn end and on each power change.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_SelfDestruction : ShipUnitSkill, ICountDown, IBattleStart, IPlayerTurnEnd, IPowerChange
{
    private DynamicValue<int> damagePreview = new DynamicValue<int>(0);

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        OppositeController().staticDamagePreviews.Add(damagePreview);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if (OppositeController() != null)
        {
            OppositeController().staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnBattleStart()
    {
        SkillTextFlowSpecial("SkillTextFlow/9512_1");
    }

    public void OnCountDown()
    {
        DamageMaker _damageMaker = new DamageMaker(Singleton<BattleManager>.Instance().playerShip, shipController, args[0]);
        _damageMaker.Damage();

        // This ship is both parties of the second damage, and the amount is its whole current HP.
        DamageMaker _damageMaker2 = new DamageMaker(shipController, shipController, shipController.shipData.currentHP);
        _damageMaker2.Damage();

        SkillTextFlowSpecial();
    }

    public void OnPlayerTurnEnd()
    {
        DamagePreview();

        if(GetBuff<Buff_CountDown>().num.Value == 1)
        {
            ((EnemyShipController)shipController).AIController.Yell("CustomYell/202_1", 1);
        }
    }

    private void DamagePreview()
    {
        Buff_CountDown _buff = GetBuff<Buff_CountDown>();
        if (_buff != null)
        {
            // The preview shows args[0] only on the last countdown step while this ship is not
            // predicted dead; otherwise it is 0. With no countdown buff, the old value stays.
            if (_buff.count.Value == 1 && !HPBarPanel.IsDeadPreview(shipController))
            {
                damagePreview.Value = args[0];
                return;
            }
            damagePreview.Value = 0;
        }
    }

    public void OnPowerChange()
    {
        DamagePreview();
    }
}
