/*
 * Counts loads into its own unit in num, shown by lighting up to nine mod parts named 1 to 9; the
 * tenth load resets the count to zero and grants args[0] extra power. Preview keeps a separate
 * numPreview counter and lights nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_OMG : ShipUnitSkill, IPowerLoaded
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(num);

        list.Clear();
        // Parts named 1 to 9 fill list indices 0 to 8, so index i lights once the count exceeds i.
        for (int i = 1; i < 10; i++)
        {
            list.Add(FindModPartByName(i.ToString()));
        }
    }

    List<GameObject> list = new List<GameObject>();
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController) return;

        num.Value++;

        // Example: a count of 9 plus one load reaches 10, resets to 0 and grants the bonus, so
        // Check then turns every light off.
        if (num.Value >= 10)
        {
            num.Value = 0;
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }


        Check(num.Value);
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController) return;

        numPreview.Value++;
        if (numPreview.Value >= 10)
        {
            numPreview.Value = 0;
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    /// <summary>
    /// Lights the first num parts; with num 4, indices 0 to 3 are active and 4 to 8 inactive.
    /// </summary>
    void Check(int num)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if(i < num)
            {
                list[i].gameObject.SetActive(true);
            }
            else
            {
                list[i].gameObject.SetActive(false);
            }
        }
    }
}
