/*
 * At battle start, adds one slot to every unit whose data has at least one power slot and whose
 * equip limit is zero. The range effect applies the same test, so the highlighted units are
 * exactly the ones that gain a slot.
 */
using System;
using MoonFramework;
using Utils;

public class TS_WeightZeroAddWhiteSlot : TreasureSkill,IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            if (shipUnitController.unitData.GetData().PowerSlot.Length>0&&shipUnitController.unitData.GetEquiptLimit()==0)
            {
                shipUnitController.AddSlotInBattle(1);
               
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            if (shipUnitController.unitData.GetData().PowerSlot.Length>0&&shipUnitController.unitData.GetEquiptLimit()==0)
            {
                action(shipUnitController);
            }
        }
    }
}
