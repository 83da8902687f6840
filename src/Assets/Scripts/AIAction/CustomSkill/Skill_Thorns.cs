/*
 * Answers each loss with a further damage of args[0], built from the same caster and target as the
 * damage behind the loss. damagePreview is kept in the opposite controller's static previews from
 * init until RemoveListener. It shows args[0] when the predicted battle result has the sign
 * checked below.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Thorns : ShipUnitSkill, ILose, IPowerChange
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

    public void OnLose(DamageMaker damageMaker)
    {
        DamageMaker _damageMaker = new DamageMaker(damageMaker.caster, damageMaker.target, args[0]);
        _damageMaker.Damage();

        SkillTextFlowSpecial();
    }

    public void OnPowerChange()
    {
        BattleResultInfo battleResultInfo = GetBattleResultInfo();
        if (battleResultInfo == null)
        {
            return;
        }
        // For an enemy-side ship a positive result sets the preview, and for a player-side ship a
        // negative one does. Any other result, including 0, clears it.
        if (!shipController.playerflag)
        {
            if (battleResultInfo.result > 0)
            {
                damagePreview.Value = args[0];
            }
            else
            {
                damagePreview.Value = 0;
            }
        }
        else
        {
            if (battleResultInfo.result < 0)
            {
                damagePreview.Value = args[0];
            }
            else
            {
                damagePreview.Value = 0;
            }
        }
    }
}
