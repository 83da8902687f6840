/*
 * Builds the refit-screen visuals for a player ship. It walks the grid, creates a cell or unit for
 * each cell by status, then loads the mod from the player ship data's ModPath. Equipped units get
 * click handling and begin/end drag triggers, and the unit on the current target cell is
 * reselected.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;
using UnityEngine.EventSystems;
using Utils;

public class ShipRefitVisual : ShipBaseVisual
{
    public ShipRefitVisual(ShipRefitController shipController, ShipData shipData) : base(shipController, shipData)
    {
    }

    public override void InitShipVisual(ShipBaseController shipController)
    {
        this.shipController = shipController;
        shipData.grid.TraversalGridContent(LoadShipCell);
        // The cast assumes player ship data, since the ModPath comes from dataShip.
        SetMod((shipData as PlayerShipData).dataShip.ModPath, true);
    }

    protected override void LoadShipCell(ShipCell shipCell)
    {
        switch (shipCell.shipCellStatus)
        {
            case ShipCellStatus.None:
                break;
            case ShipCellStatus.Empty:
                CreateCell(shipCell).GetComponent<ShipCellVisual>().Init(shipController, shipCell,
                    shipController.playerflag);
                break;
            case ShipCellStatus.Equipped:
                var shipUnitVisual =
                    CreateUnit(shipCell).GetComponent<ShipUnitVisual>();

                shipUnitVisual.InitClick();
                // Keeps the selection when the visuals are rebuilt for the cell that is currently
                // targeted.
                if (ShipUnitVisual.targetShipCell == shipCell)
                {
                    shipUnitVisual.buttonExtension.Select();
                }


                UtilsClass.SetEventTrigger(EventTriggerType.BeginDrag, shipUnitVisual.eventDragTrigger,
                    shipUnitVisual.OnBeginDrag);
                UtilsClass.SetEventTrigger(EventTriggerType.EndDrag, shipUnitVisual.eventDragTrigger,
                    shipUnitVisual.OnEndDrag);

                break;
        }
    }
}
