/*
 * Subtracts args[0] from current move, offered only if current move is at least args[0].
 */
using UnityEngine;

public class OC_MoveLose : OptionContent
{

    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentMove - args[0] < 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(-args[0]);
    }
}
