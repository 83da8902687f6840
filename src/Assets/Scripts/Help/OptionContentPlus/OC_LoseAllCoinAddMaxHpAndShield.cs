/*
 * Spends every star coin held and shows the amount spent. It then passes args[0] to
 * SetMaxHP_Normal and args[1] to SetMaxShield.
 */
using UnityEngine;

public class OC_LoseAllCoinAddMaxHpAndShield : OptionContent
{
    public override void Do()
    {   
        int star = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
        AddNextDesTranslatedRalace(star.ToString());
        Singleton<WantedManager>.Instance().wantedProcess.CostCoin(star);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(args[1]);
    }
}
