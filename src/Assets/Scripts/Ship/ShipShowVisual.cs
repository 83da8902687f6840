/*
 * Show-screen ship visual that builds one object per grid cell by status. None adds nothing, Empty
 * creates an initialized cell, and Equipped creates a unit without the click or drag wiring that
 * the refit visual adds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using DG.Tweening;

public class ShipShowVisual : ShipBaseVisual
{
    public static ShipCell draggingShipCell = null;
    public static BaseEventData eventData;

    public ShipShowVisual(ShipShowController shipController, ShipData shipData) : base(shipController, shipData)
    {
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
                CreateUnit(shipCell);
                break;
        }
    }
}
