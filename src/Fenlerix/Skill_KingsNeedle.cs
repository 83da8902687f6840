/*
 * Uses num as a loss flag: OnTurnCaculate clears it and OnLose sets it. If resolution ends without
 * a loss, the opposing ship takes args[0] damage. A preview value in the opposing controller's
 * staticDamagePreviews shows either args[0] or 0, based on the current battle result info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Febucci.UI.Core;

public class Skill_KingsNeedle : ShipUnitSkill, ILose, ITurnCaculate, ITurnCaculateEnd,IPowerChange
{

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // RemoveListener removes this same instance.
        OppositeController().staticDamagePreviews.Add(damagePreview);
        CreateMaterial();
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
        num.Value = 1;
    }


    private DynamicValue<int> damagePreview = new DynamicValue<int>(0);

    public void OnPowerChange()
    {
        var result = GetBattleResultInfo();
        if (result == null)
        {
            // Without battle result info, the previous preview value stays.
            return;
        }
        if (result != null)
        {
            // A positive result predicts no damage from this skill, so the preview shows 0.
            if (result.result > 0)
            {
                damagePreview.Value = 0;
                return;
            }
            else
            {
                // Zero or negative results preview the full args[0].
                damagePreview.Value = args[0];
            }
        }
        else
        {
            damagePreview.Value = args[0];
        }
    }
    public void OnTurnCaculate()
    {
        num.Value = 0;
    }
    public void OnTurnCaculateEnd()
    {
        // Skipped once OnLose has set the flag during this resolution.
        if (num.Value == 0)
        {
            var damageMaker = new DamageMaker(OppositeController(), shipController, args[0]);
            damageMaker.Damage();
            SkillTextFlow();
        }
    }
}
