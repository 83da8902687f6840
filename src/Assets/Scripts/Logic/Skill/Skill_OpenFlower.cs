/*
 * After power is loaded into its own unit, places a copy of this unit, same id and level, into
 * every empty neighbouring cell through the player ship's ReplaceUnit. The skill text shows if at
 * least one placement returned a unit. OnRangeEffectCell selects the empty neighbours and serves
 * both the real and preview paths.
 */
using UnityEngine;

public class Skill_OpenFlower : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectCell
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        bool result = false;

        OnRangeEffectCell(shipCell =>
        {
            // The owning ship is cast to PlayerShipController, so this only works on the player's
            // ship; a non-null result marks a placement that took effect.
            if((shipController as PlayerShipController).ReplaceUnit(
                shipUnitController.unitData.id,
                shipUnitController.unitData.lv,
                shipCell.coor,
                true) != null)
            {
                result = true;
            }
        });

        if (result)
        {
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        OnRangeEffectCell(shipCell =>
        {
            (shipController as PlayerShipController).ReplaceUnitPreview(
                shipUnitController.unitData.id,
                shipUnitController.unitData.lv,
                shipCell.coor);
        });
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        GetAroundCellsAction(shipCell =>
        {
            if(shipCell.shipUnitController == null)
            {
                action(shipCell);
            }
        });
    }
}
