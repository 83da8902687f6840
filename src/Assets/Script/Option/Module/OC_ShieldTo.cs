/*
 * 护盾设置为指定值
 */
using UnityEngine;
using UnityEngine.Events;

public class OC_ShieldTo : OptionContent
{
    public override void Do()
    {
        // SetMaxShield takes a change, so the target becomes a difference: a target of 5 with a
        // current 3 adds 2.
        int addshield = args[0] - ShipDatasManager.Instance().currentPlayerShipData.maxShield;
        // No call is made when the shield already equals the target.
        if (addshield != 0)
        {
            ShipDatasManager.Instance().currentPlayerShipData.SetMaxShield(addshield);
        }
    }
}
