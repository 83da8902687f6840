/*
 * Lowers max exchange by args[0], offered only when the result stays at zero or above. With max 3
 * and args[0] 4, Check fails.
 */
using UnityEngine;

public class OC_ExchangeLose : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxExchange - args[0] < 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxExchange_Normal(-args[0]);

    }
}
