/*
 * Passes the difference between args[0] and the current max exchange to SetMaxExchange_Normal.
 * Current 5 and target 3 gives -2.
 */
using UnityEngine;

public class OC_ExchangeSet : OptionContent
{

    public override void Do()
    {
        int current = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxExchange;
        int final = args[0] - current;
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxExchange_Normal(final);

    }
}
