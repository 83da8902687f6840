using System.Linq;
using UnityEngine;

/// <summary>
/// this script hold and do visual things for ship cells and ship units while battle,
/// no logic here,
/// </summary>
public class ShipExchangeVisual : ShipVisual
{
    public ShipExchangeVisual(ShipController shipController, ShipData shipData) : base(shipController, shipData)
    {
    }

    protected override void LoadShipCell(ShipCell shipCell)
    {
         switch (shipCell.shipCellStatus)
         {
            case ShipCellStatus.Empty:
                // create background
                ShipCellVisual shipCellVisual = CreateCell(shipCell).GetComponent<ShipCellVisual>();
                shipCellVisual.InitExchange(shipController, shipCell, shipController.playerflag);
                break;

             case ShipCellStatus.Equipped:
                // create unit
                ShipUnitVisual shipUnitVisual = CreateUnit(shipCell).GetComponent<ShipUnitVisual>();
                shipUnitVisual.InitExchange();

                if (ShipUnitVisual.targetShipCell == shipCell)
                {
                    // make this one to be selected last time
                    shipUnitVisual.buttonExtension.Select();
                }

                 break;
        }
    }
}
