/*
 * Concrete ship visual whose constructor only forwards its controller and data to the base visual.
 */
using UnityEngine;

public class ShipVisual:ShipBaseVisual
{
    public ShipVisual(ShipController shipController, ShipData shipData) : base(shipController, shipData)
    {
    }
}
