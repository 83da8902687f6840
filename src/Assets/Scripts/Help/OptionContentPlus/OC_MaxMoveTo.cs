/*
 * Passes args[0] minus the current max move to SetMaxMove, skipping the call when the difference
 * is zero.
 */
using UnityEngine;

public class OC_MaxMoveTo : OptionContent
{
    public override void Do()
    {
        int change = args[0] - Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxMove;
        if (change != 0)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(change);
        }
    }
}
