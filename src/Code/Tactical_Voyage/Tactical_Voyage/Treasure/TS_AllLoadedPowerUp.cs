using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Gives every cannon args[0] PowerExtra once all of its own side's units have every slot loaded.
/// The event handlers only set check or checkPreview; OnUpdater acts on a set flag and then clears
/// both, so several triggering events before one update give a single bonus. Destroying the one
/// unit that was not yet full also completes the condition.
/// </summary>
public class TS_AllLoadedPowerUp : TreasureSkill, IPowerLoadedAfterOver, IRangeEffectUnit, IDestroyUnit, IUpdater
{
    /// <summary>
    /// Set by the real-path handlers, then consumed and reset by OnUpdater.
    /// </summary>
    bool check;
    /// <summary>
    /// Preview counterpart of check. OnUpdater uses it in preference to check while previewing.
    /// </summary>
    bool checkPreview;

    public void OnDestroyUnit(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }

        // Destroying a unit that has no slots never sets the flag.
        if (target.unitSlots.Count == 0)
        {
            return;
        }

        // Only a destroyed unit that was not yet full can complete the condition by leaving.
        if (target.IsLoadedAfterOverAllSlot())
        {
            return;
        }

        // Every unit other than the target must already be full; a single unfinished one ends the
        // check.
        foreach (var item in GetShipUnits())
        {
            if (item != target && !item.IsLoadedAfterOverAllSlot())
            {
                return;
            }
        }

        check = true;
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }

        if (target.unitSlots.Count == 0)
        {
            return;
        }

        if (target.IsLoadedAfterOverAllSlot())
        {
            return;
        }

        foreach (var item in GetShipUnits())
        {
            if (item != target && !item.IsLoadedAfterOverAllSlotPreview())
            {
                return;
            }
        }

        checkPreview = true;
    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        // The check covers all own units, not just the unit that was loaded. For example, with
        // three units, two full and one not, nothing happens until the third is full.
        foreach (var item in GetShipUnits())
        {
            if (!item.IsLoadedAfterOverAllSlot())
            {
                return;
            }
        }

        check = true;
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        foreach (var item in GetShipUnits())
        {
            if (!item.IsLoadedAfterOverAllSlotPreview())
            {
                return;
            }
        }

        checkPreview = true;
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            action.Invoke(item);
        }
    }

    public void OnUpdater()
    {
        // While previewing, a pending checkPreview runs the preview bonus, and any pending real
        // check is dropped by the reset below. When not previewing, check drives the real load.
        if (checkPreview && Singleton<PreviewManager>.Instance().isPreviewing)
        {
            foreach (var item in GetShipCannons())
            {
                item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }

            BlinkPreview();
        }
        else if (check)
        {
            foreach (var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            }

            Blink();
        }

        // Both flags are cleared on every update, whether or not they were acted on.
        check = false;
        checkPreview = false;
    }
}
