/*
 * Passes minus the current max shield to SetMaxShield; zero or negative shield is left alone.
 */
using UnityEngine;

public class OC_LoseAllShield : OptionContent
{
    public override void Do()
    {
        int shield = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxShield;
        if(shield > 0)
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(-shield);
    }
}
