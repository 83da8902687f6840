/*
 * Counts normally gained treasures whose rarity is among the one to three values in args. The
 * option is offered only when at least two exist.
 */
using UnityEngine;

public class OC_Jump_CheckTreasureByRareTwo : OptionContent
{
    public override bool Check()
    {
        int count = 0;
        // Args of any other length leave count at 0, so Check fails.
        if (args.Length == 1)
        {
            count = RandomTypes.GetGainTypeNormalDataTreasureCountByRare(new int[] { args[0] });
        }
        else if (args.Length == 2)
        {
            count = RandomTypes.GetGainTypeNormalDataTreasureCountByRare(new int[] { args[0], args[1] });
        }
        else if (args.Length == 3)
        {
            count = RandomTypes.GetGainTypeNormalDataTreasureCountByRare(new int[] { args[0], args[1], args[2] });
        }
        // With args {1, 2} and a count of 1, the option is refused.
        if (count < 2)
        {
            return false;
        }
        return true;
    }
}
