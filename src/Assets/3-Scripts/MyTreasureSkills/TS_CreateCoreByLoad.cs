/*
 * Counts completed loads on same-side units and, every args[0] loads, creates one purple core of
 * power 1 and resets the counter. For example, args[0]=3 fires on the 3rd, 6th and later
 * multiples. The preview path keeps its own counter.
 */
using UnityEngine;

public class TS_CreateCoreByLoad : TreasureSkill, IPowerLoadedAfter
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            count.Value++;
            if (count.Value == args[0])
            {
                CreatePower(1, PowerColor.Purple);
                count.Value = 0;
                Blink();
            }
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            countPreview.Value++;
            if (countPreview.Value == args[0])
            {
                CreatePowerPreview(1, PowerColor.Purple);
                countPreview.Value = 0;
                BlinkPreview();
            }
        }
    }
}
