/*
 * Counts coins in the shared num value. Each loss adds args[0] to num and updates the Text part if
 * it exists. When a wanted process with a current wanted exists, it also adds args[0] extra coin
 * items to that wanted.
 */
using System;
using TMPro;
using UnityEngine;
using Object = System.Object;

public class Skill_StarCoinBox : ShipUnitSkill,ILose
{
    TextMeshPro text;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        text = this.FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
            text.text=num.Value.ToString();
    }

    public void OnLose(DamageMaker damageMaker)
    {
        // Both levels are null-checked, so outside a wanted process only the local counter grows.
        if (Singleton<WantedManager>.Instance().wantedProcess !=null
            &&Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraCoinItem(args[0]);
        }

        num.Value += args[0];
        if (text != null)
            text.text=num.Value.ToString();
        SkillTextFlow();
    }
}
