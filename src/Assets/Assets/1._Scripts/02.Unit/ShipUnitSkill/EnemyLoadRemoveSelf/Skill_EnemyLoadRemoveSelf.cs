/*
 * When the other flag loads power into any unit, this unit drops the first of its own slot powers
 * whose value equals the loaded one. Without a match nothing is removed. The preview does the same
 * through the preview removal. The range covers opposite-ship units with slots.
 */
using UnityEngine;

public class Skill_EnemyLoadRemoveSelf : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        
        foreach (var e in shipUnitController.unitSlots)
        {
            if (e.powerData != null && e.powerData.power == powerData.power)
            {
                shipUnitController.RemoveSlotPower(e.powerData);
                // Stops after one removal, so with slots 2, 2 and a load of 2 only the first 2
                // goes.
                break;
            }
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        
        foreach (var e in shipUnitController.unitSlots)
        {
            if (e.powerData != null && e.powerData.power == powerData.power)
            {
                shipUnitController.RemoveSlotPowerPreview(e.powerData);
                break;
            }
        }
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in OppositeShip().shipData.GetShipUnits())
        {
            if (item.unitSlots.Count > 0)
            {
                action(item);
            }
        }
    }
}
