/*
 * Uses num as a loss flag. OnTurnCaculate clears it, and OnLose sets it. If turn resolution ends
 * without a loss, every cannon with id 91068 on this ship gets args[0] added power. The range hook
 * highlights those cannons.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Febucci.UI.Core;

public class Skill_KingsCrown : ShipUnitSkill, ILose, ITurnCaculate, ITurnCaculateEnd, IRangeEffectUnit
{

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        CreateMaterial();
    }
    public void OnLose(DamageMaker damageMaker)
    {
        // Setting the flag blocks this turn's reward in OnTurnCaculateEnd.
        num.Value = 1;
    }
    public void OnTurnCaculate()
    {
        num.Value = 0;
    }
    public void OnTurnCaculateEnd()
    {
        if (num.Value == 0)
        {
            foreach (var item in GetShipCannons())
            {
                if(item.unitData.id == 91068)
                {
                    // Example: args[0] 2 gives each matching cannon 2 added power, once per
                    // resolution without a loss.
                    item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
                }
            }
            SkillTextFlow();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipCannons())
        {
            if (item.unitData.id == 91068)
            {
                action.Invoke(item);
            }
        }
    }
}
