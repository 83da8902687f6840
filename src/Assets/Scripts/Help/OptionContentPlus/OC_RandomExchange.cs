/*
 * Adds a random amount from args[0] to args[1] to max exchange and shows it in the next
 * description.
 */
using UnityEngine;
using Utils;

public class OC_RandomExchange : OptionContent
{

    public override bool Check()
    {
        // Both ends of the range must leave max exchange above zero; with max 2 and args -3, 2 - 3
        // = -1 refuses.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxExchange + args[0] <= 0
            || Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxExchange + args[1] <= 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        int result = UtilsClass.RandomRange(args[0], args[1] + 1);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxExchange_Normal(result);
        AddNextDesTranslatedRalace(result.ToString());
    }
}
