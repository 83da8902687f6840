/*
 * Adds a permission buff at init. When power from a power controller is loaded into this very
 * unit, every unit around it is removed from this ship; loads without such a source do nothing.
 * The preview runs the same test and previews the removals.
 */
using UnityEngine;

public class Skill_EnemyLoadSelfDestroy : ShipUnitSkill, IPowerLoaded
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        AddBuff<Buff_Permission>();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (powerData.from != null && powerData.from.powerController != null)
        {
            GetAroundUnitsAction((unit) => {
                shipController.RemoveUnit(unit);
            });     
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (powerData.from != null && powerData.from.powerController != null)
        {
            GetAroundUnitsAction((unit) => {
                shipController.RemoveUnitPreview(unit);
            });
        }
    }
}
