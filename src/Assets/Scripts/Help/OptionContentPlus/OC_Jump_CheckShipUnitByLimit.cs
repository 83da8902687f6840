/*
 * Offered only when the wanted pool holds a normally gained ship unit whose equip limit falls in
 * the band that args[0] picks.
 */
using UnityEngine;

public class OC_Jump_CheckShipUnitByLimit : OptionContent
{
    public override bool Check()
    {
        // Bands: 0 matches EquiptLimit of 0 or less, 1 matches exactly 1, and 2 matches 2 or more.
        // Only entries with GainType 0 count.
        if(args[0] == 0)
        {
            foreach (Tool.Database.DataShipUnit item in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
            {
                if (item.EquiptLimit <= 0 && item.GainType == 0)
                {
                    return true;
                }
            }
        }
        else if(args[0] == 1)
        {
            foreach (Tool.Database.DataShipUnit item in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
            {
                if (item.EquiptLimit == 1 && item.GainType == 0)
                {
                    return true;
                }
            }
        }
        else if (args[0] == 2)
        {
            foreach (Tool.Database.DataShipUnit item in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
            {
                if (item.EquiptLimit >= 2 && item.GainType == 0)
                {
                    return true;
                }
            }
        }

        // Any args[0] other than 0, 1 or 2 also lands here and returns false.
        return false;
    }
}
