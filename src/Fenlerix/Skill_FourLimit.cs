/*
 * Reacts when a cannon for which IsSameFlag is false receives power of at least args[0]. Every
 * cannon on this ship then gets args[1] extra power, followed by a yell. The preview method
 * repeats the same test with LoadPowerPreview and no yell. The two range hooks highlight the
 * opposing cannons that have slots and this ship's own cannons.
 */
using UnityEngine;
using UnityEngine.Events;

//【观察者】：对方抽蓝格数比自身单位战场大时，对方炮台获同格X个额外能量。[觉醒]："""一切必胜的都是我。"""

public class Skill_FourLimit:ShipUnitSkill,IPowerLoadedAfter, IRangeEffectSelfUnit, IRangeEffectUnit
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                // Example: with args[0] 4, a load of 5 triggers and a load of 3 does not.
                if( powerData.power >= args[0])
                {
                    foreach (ShipUnitController item in GetShipCannons())
                    {
                        item.LoadPower(new  PowerData(PowerDataType.PowerExtra, args[1]));
                    }
                    (shipController as EnemyShipController).AIController.Yell("CustomYell/205_1", "CustomYell/205_2");
                    SkillTextFlowSpecial();
                }
            }
        }
    }
    /// <summary>
    /// The preview must keep the same conditions as OnPowerLoadedAfter, or the forecast and the
    /// real load will differ.
    /// </summary>
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                if (powerData.power >= args[0])
                {
                    foreach (ShipUnitController item in GetShipCannons())
                    {
                        item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
                    }
                }
            }
        }
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in OppositeShip().shipData.GetShipCannons())
        {
            // Cannons without unit slots are not highlighted.
            if (item.unitSlots.Count > 0)
            {
                action.Invoke(item);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
