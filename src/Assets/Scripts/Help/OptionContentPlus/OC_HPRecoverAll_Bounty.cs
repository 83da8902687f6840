/*
 * Passes max HP to SetHP_Normal and then marks the bounty finished.
 */
using UnityEngine;

public class OC_HPRecoverAll_Bounty : OptionContent
{

    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP);
        SetBountyFinished();
    }
}
