/*
 * After power is loaded into a unit of the other flag, this unit loads the same amount and colour.
 * Skill text appears only if that load succeeds. The preview mirrors this with a preview load. The
 * range covers opposite-ship units that have slots.
 */
using UnityEngine;

public class Skill_CopyEnemyLoad : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectSelfUnit
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            // The returned flag keeps text from showing when the copy cannot be loaded.
            bool success = LoadEnery(shipUnitController, powerData.power, powerData.powerColor);

            if (success)
            {
                SkillTextFlow();
            }
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            LoadEneryPreview(shipUnitController, powerData.power, powerData.powerColor);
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
