/*
 * Counts, per turn, how often each same-flag unit to the left has tried to load power, and marks
 * each try as an empty-slot load until that unit reaches args[0] tries. After each counted try,
 * exchange or load clear, CheckleftUnit re-checks the left units and fires the "Trigger" animation
 * whenever their capped state flips. Preview works on signCountPreview, a copy of the real counts
 * taken at preview start, so previewed loads never change the real tally.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_FirstLoadUnlimited : ShipUnitSkill, IPlayerTurnInit, ITryLoadPower, IRangeEffectUnit, IPreviewStart, IExchange, IClearLoadEnd
{
    /// <summary>
    /// Tries counted per unit this player turn; OnPlayerTurnInit empties it, so every turn starts
    /// with a fresh allowance.
    /// </summary>
    Dictionary<ShipUnitController, int> signCount = new Dictionary<ShipUnitController, int>();
    Dictionary<ShipUnitController, int> signCountPreview = new Dictionary<ShipUnitController, int>();
    /// <summary>
    /// Last animation state fired; false means the last "Trigger" was for some unit being below the
    /// limit, true for all of them reaching it.
    /// </summary>
    private bool tri;
    private Animator anim;
    bool check = true;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        anim = this.FindModPartComponentByName<Animator>();
    }

    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        // A swap can change which units sit to the left, so the animation state is re-evaluated.
        CheckleftUnit();
    }

    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
    }

    public void OnPlayerTurnInit()
    {
        signCount.Clear();
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        signCountPreview.Clear();
        // Copying entries, not the reference, keeps preview increments out of the real counts.
        foreach (var data in signCount)
        {
            signCountPreview.Add(data.Key, data.Value);
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((unit) =>
        {
            action(unit);
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }

    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;
        if (!IsDir(shipUnitController, Vector2Int.left)) return;
        // With args[0] = 2, a unit's third and later tries this turn fall through here and load
        // normally.
        if (signCount.ContainsKey(shipUnitController) && signCount[shipUnitController] >= args[0]) return;

        if (signCount.ContainsKey(shipUnitController))
        {
            signCount[shipUnitController]++;
        }
        else
        {
            signCount.Add(shipUnitController, 1);
        }

        // Only counted tries get this flag; tries past the cap return earlier and leave the load
        // info as it was.
        energyData.energyDataLoadInfo.emptySlot = true;
        CheckleftUnit();
        SkillTextFlow();
    }

    void CheckleftUnit()
    {
        // Not yet triggered: fire only once every left unit has used all args[0] tries. With no
        // units to the left nothing clears check, so it stays true and flips.
        if (!tri)
        {
            check = true;
            GetDirUnitsAction((unit) =>
            {
                if (!signCount.ContainsKey(unit) || signCount.ContainsKey(unit) && signCount[unit] < args[0])
                {
                    check = false;
                }
            }, ShipUnitTag.NoLimit, Vector2Int.left);

            if (check)
            {
                tri = !tri;
                if (anim != null) anim.SetTrigger("Trigger");
            }
        }
        else
        {
            // Already triggered: flip back as soon as any left unit is below the cap again, for
            // example after OnPlayerTurnInit cleared the counts.
            check = false;
            GetDirUnitsAction((unit) =>
            {
                if (!signCount.ContainsKey(unit) || signCount.ContainsKey(unit) && signCount[unit] < args[0])
                {
                    check = true;
                }
            }, ShipUnitTag.NoLimit, Vector2Int.left);

            if (check)
            {
                tri = !tri;
                if (anim != null) anim.SetTrigger("Trigger");
            }
        }

    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;
        if (!IsDir(shipUnitController, Vector2Int.left)) return;
        // Same cap as the real path, but read from signCountPreview so repeated previews in one
        // turn start from the real counts.
        if (signCountPreview.ContainsKey(shipUnitController) && signCountPreview[shipUnitController] >= args[0]) return;

        if (signCountPreview.ContainsKey(shipUnitController))
        {
            signCountPreview[shipUnitController]++;
        }
        else
        {
            signCountPreview.Add(shipUnitController, 1);
        }

        energyData.energyDataLoadInfo.emptySlot = true;
    }
    public void OnClearLoadEnd()
    {
        CheckleftUnit();
    }
}
