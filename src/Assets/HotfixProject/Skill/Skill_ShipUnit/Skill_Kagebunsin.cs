/*
 * During an exchange preview in which this unit swaps with an empty cell, it spends one preview
 * exchange and places a preview clone of itself in that cell, kept in target. When the exchange is
 * carried out with a clone pending, one real exchange is spent and the clone is removed from the
 * player ship's shipUnitControllersAdd list. A late-update check raises dragEnd once previewing
 * and exchanging have both stopped.
 */
using UnityEngine;

public class Skill_Kagebunsin : ShipUnitSkill, IExchangePre, ILateUpdater
{
    /// <summary>
    /// Set only by OnExchangePrePreview; OnExchangePre reads it and always leaves it null.
    /// </summary>
    public ShipUnitController target;
    bool preview = false;

    public void OnExchangePre(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (target != null)
        {
            // With no exchange left, the pending clone is dropped and nothing is spent.
            if (shipController.shipData.currentExchange < 1)
            {
                target = null;
                return;
            }
            shipController.shipData.SetExchange_Battle(-1);
            (shipController as PlayerShipController).shipUnitControllersAdd.Remove(target);
            target = null;
            SkillTextFlow();
        }
    }

    public void OnExchangePrePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        preview = false;
        target = null;
        // && binds tighter than ||, so this reads: this unit is in one of the two cells and the
        // other cell is empty.
        if (shipCell_2 == shipUnitController.shipCell && shipCell_1.shipUnitController == null
            || shipCell_1 == shipUnitController.shipCell && shipCell_2.shipUnitController == null)
        {
            if (shipController.previewCurrentExchange < 1)
            {
                target = null;
                return;
            }
            shipController.shipData.SetExchange_BattlePreview(ref shipController.previewCurrentExchange, -1);
            target = (shipController as PlayerShipController).CloneUnitToPreview(shipUnitController
                , shipCell_1.shipUnitController == null ? shipCell_1.coor : shipCell_2.coor);
            preview = true;
        }
    }

    public void OnLateUpdater()
    {
        if (preview)
        {
            // dragEnd is raised with null arguments, and preview is reset so the event fires only
            // once per preview.
            if (!PreviewManager.Instance().isPreviewing && !PreviewManager.Instance().isExchanging)
            {
                EventCenter.Instance().EventTrigger<object, UnitData>(EventName.dragEnd, null, null);
                preview = false;
            }
        }
    }
}
