/*
 * Lets this unit join another skill's directional unit selection. It adds itself to the list when
 * its tag matches the request and, if a target is given, the target shares its flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_SecretCannon : ShipUnitSkill, ISelectDirUnits
{
    public void OnSelectDirUnits(List<ShipUnitController> units, ShipUnitTag tag, ShipUnitController target, params Vector2Int[] dirs)
    {
        // With a null target, the flag check is skipped.
        if (target != null)
        {
            if (shipController != null)
            {
                if (!IsSameFlag(target)) return;
            }
        }

        // Prevents a duplicate entry when it is already selected.
        if (!units.Contains(shipUnitController))
        {
            // The requested tag is a flags mask, so this unit joins only when its own tag is among
            // the requested ones.
            if (tag.HasFlag(shipUnitController.shipUnitTag))
            {
                units.Add(shipUnitController);
            }
        }
    }
}
