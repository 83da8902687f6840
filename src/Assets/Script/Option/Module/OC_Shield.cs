/*
 * 获得护盾
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class OC_Shield : OptionContent
{
    public override bool Check()
    {
        // args[0] may be negative. For example, a max shield of 3 with args[0] = -5 gives -2, so
        // the option fails the check.
        if (ShipDatasManager.Instance().currentPlayerShipData.maxShield + args[0] < 0) // 损失过多护盾
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        // SetMaxShield receives a change, not a final value.
        ShipDatasManager.Instance().currentPlayerShipData.SetMaxShield(args[0]);
    }
}
