/*
 * Turns args[0], a percentage of max HP, into a fixed HP amount at init. Check and Do both use
 * that amount, so they agree with the number shown.
 */
using UnityEngine;

public class OC_HPPercentage : OptionContent
{
    int hp;
    public override void OnOptionInit(ref string des)
    {
        // The cast truncates: 30 percent of max 95 is 28.5, stored as 28.
        hp = (int)(args[0] * Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP / 100.0f);
        ReplayceOrder(ref des, hp.ToString());
         
    }

    public override bool Check()
    {
        if (!Singleton<ShipDatasManager>.Instance().currentPlayerShipData.CheckNormalHP(hp))
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(hp);
    }
}
