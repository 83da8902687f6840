/*
 * Passes args[0] to SetHP_Normal, offered only while CheckNormalHP accepts that same amount.
 */
using UnityEngine;

public class OC_HP : OptionContent
{
    public override bool Check()
    {
        if (!Singleton<ShipDatasManager>.Instance().currentPlayerShipData.CheckNormalHP(args[0]))
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
       Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(args[0]);
    }
}
