/*
 * When this cannon is destroyed, each cannon returned by GetShipCannons with the same unit id
 * gains args[0] added power. The range effect covers the other cannons of that id. The preview
 * handler does nothing.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Skill_SnapCannon : ShipUnitSkill, IDestroyUnit,IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        var list = GetShipCannons();
        foreach (var shipUnitController in list)
        {
            if(shipUnitController!=this.shipUnitController&&shipUnitController.unitData.id==this.shipUnitController.unitData.id)
                action(shipUnitController);
        }
    }

    public void OnDestroyUnit(ShipUnitController target)
    {
        if (target == shipUnitController)
        {
            var list = GetShipCannons();
            
            foreach (var shipUnitController in list)
            {
                // There is no self-exclusion here, unlike in the range effect, so the destroyed
                // unit also receives power if GetShipCannons still lists it.
                if (shipUnitController.unitData.id == this.shipUnitController.unitData.id)
                {
                    shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded,args[0]));
                }
            }
        }
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        
    }
}
