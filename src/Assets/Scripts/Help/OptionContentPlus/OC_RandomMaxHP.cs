/*
 * Adds a random amount from args[0] to args[1] to max HP and shows it in the next description.
 */
using UnityEngine;
using Utils;

public class OC_RandomMaxHP : OptionContent
{

    public override bool Check()
    {
        // The lower and upper ends are both checked, so any roll keeps max HP above zero; with max
        // 5 and args -5, 0 refuses.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP + args[0] <= 0 
            || Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP + args[1] <= 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        int result = UtilsClass.RandomRange(args[0], args[1] + 1);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(result);
        AddNextDesTranslatedRalace(result.ToString());
    }
}
