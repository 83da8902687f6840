/*
 * Offered only while RandomTypes reports at least one normally gained ship unit for the genera in
 * args[0].
 */
using UnityEngine;

public class OC_Jump_CheckShipUnitByGenera : OptionContent
{
    public override bool Check()
    {
        int count = RandomTypes.GetGainTypeNormalDataShipUnitCountByGenera(args[0]);
        if (count == 0)
        {
            return false;
        }
        return true;
    }
}
