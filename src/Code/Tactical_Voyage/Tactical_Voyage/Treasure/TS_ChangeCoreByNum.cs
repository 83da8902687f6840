/*
 * Counts created powers and, on every args[0]-th one, creates args[1] purple power and restarts
 * the count. The preview path keeps its own countPreview, so previews do not advance the real
 * count.
 */
using UnityEngine;

public class TS_ChangeCoreByNum : TreasureSkill, ICreatePower
{
    public void OnCreatePower(EnergyData energyData)
    {
        count.Value++;

        // With args[0] = 3, the bonus fires on the 3rd, 6th and every later third creation,
        // because the count returns to 0 each time.
        if (count.Value == args[0])
        {
            CreatePower(args[1], PowerColor.Purple, true, false);
            count.Value = 0;
            Blink();
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
        countPreview.Value++;

        if (countPreview.Value == args[0])
        {
            CreatePowerPreview(args[1], PowerColor.Purple);
            countPreview.Value = 0;
            BlinkPreview();
        }
    }
}
