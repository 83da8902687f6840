/*
 * Adds args[0] extra power on a full load, but only when the loaded slot powers form a run of
 * consecutive integers. Both check methods gather slot powers, sort them and require each
 * neighbour to differ by exactly 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_StraightPowerUp : ShipUnitSkill, ILoadFull
{
    public void OnLoadFull()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
    }

    public override bool LoadFullCheck()
    {
        // Only occupied slots count.
        List<int> powers = new List<int>();
        foreach (var item in shipUnitController.unitSlots)
        {
            if (item.powerData != null)
            {
                powers.Add(item.powerData.power);
            }
        }
        powers.Sort();
        bool eachClose;
        if (powers.Count > 1)
        {
            for (int i = 0; i < powers.Count - 1; i++)
            {
                // For example, 4, 2, 3 sorts to 2, 3, 4 and passes. 2, 2, 3 fails, since a
                // duplicate gives a difference of 0.
                if (powers[i + 1] - powers[i] != 1)
                {
                    eachClose = false;
                    return eachClose;
                }
            }
        }
        // Zero or one filled slot always passes.
        eachClose = true;
        return eachClose;
    }

    public void OnLoadFullPreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

     public override bool LoadFullCheckPreview()
    {
        List<int> powers = new List<int>();
        foreach (var item in shipUnitController.unitSlots)
        {
            // A real power takes priority over a preview power in the same slot.
            if (item.powerData != null)
            {
                powers.Add(item.powerData.power);
            }
            else if(item.powerDataPreview != null)
            {
                powers.Add(item.powerDataPreview.power);
            }
        }
        powers.Sort();
        bool eachClose;
        if (powers.Count > 1)
        {
            for (int i = 0; i < powers.Count - 1; i++)
            {
                if (powers[i + 1] - powers[i] != 1)
                {
                    eachClose = false;
                    return eachClose;
                }
            }
        }
        eachClose = true;
        return eachClose;
    }
}
