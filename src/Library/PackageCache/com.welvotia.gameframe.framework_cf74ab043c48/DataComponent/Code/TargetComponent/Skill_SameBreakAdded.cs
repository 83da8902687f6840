/*
 * Adds a PowerAdded entry whose amount follows the enemy ship's break count, reading the preview
 * count while the preview manager is previewing. The ship controller must be an
 * EnemyShipController, or the cast in OnInitProperty throws.
 */
using System;

public class Skill_SameBreakAdded : ShipUnitSkill
{
    private BreakSystem breakSystem;
    private int cur;
    PowerData powerData;
    public override void OnInitProperty(bool upgrade = false)
    {
        base.OnInitProperty(upgrade);
        breakSystem = ((EnemyShipController) shipController).breakSystem;
        powerData = new PowerData(PowerDataType.PowerAdded, 0){
            powerAddedFunc = Func
        };
        shipUnitController.LoadPower(powerData);
    }

    /// <summary>
    /// Returns the break count when it is positive and 0 otherwise, caching the result in cur. For
    /// example, a breakCount of 3 yields 3 added power, and a count of 0 or -1 yields 0.
    /// </summary>
    private int Func(PowerData powerData)
    {
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            if (breakSystem.breakCount.Value > 0)
            {
                cur = breakSystem.breakCount.Value;
                return cur;
            }
            else
            {
                cur = 0;
                return 0;
            }
        }
        else
        {
            if (breakSystem.breakCountPreview.Value > 0)
            {
                cur = breakSystem.breakCountPreview.Value;
                return cur;
            }
            else
            {
                cur = 0;
                return 0;
            }
        }
    }
}
