/*
 * 损失护盾
 */
using UnityEngine;
using UnityEngine.Events;

public class OC_ShieldLose : OptionContent
{
    public override bool Check()
    {
        // args[0] is the amount removed. A max shield of 4 with args[0] = 5 would give -1, so the
        // check fails.
        if (ShipDatasManager.Instance().currentPlayerShipData.maxShield - args[0] < 0) // 损失过多护盾
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        // The amount is negated because SetMaxShield takes a change.
        ShipDatasManager.Instance().currentPlayerShipData.SetMaxShield(-args[0]);
    }
}
