/*
 * Draws a random value between args[0] and args[1] and passes it to SetMaxShield. Check allows the
 * option only when adding either bound to the current maximum shield stays non-negative.
 */
using Lean.Localization;
using Tool.Database;
using Utils;

using UnityEngine;
using UnityEngine.UI;

public class OC_RandomShield : OptionContent
{
    public override bool Check()
    {
        // Example: maxShield 1 with args -2 and 3 gives -1 for the lower bound, so the option is
        // unavailable.
        if (ShipDatasManager.Instance().currentPlayerShipData.maxShield + args[0] < 0 || ShipDatasManager.Instance().currentPlayerShipData.maxShield + args[1] < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        int num = UtilsClass.RandomRange(args[0], args[1] + 1);

        ShipDatasManager.Instance().currentPlayerShipData.SetMaxShield(num);

        AddNextDesTranslatedRalace(num.ToString());
    }
}
