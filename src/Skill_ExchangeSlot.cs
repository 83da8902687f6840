/*
 * When power loads into this skill's own unit, the slot sets of the units to its right and left
 * are exchanged, pairing the two sides in list order. OnPowerLoadedAfter does this through the
 * power container's live add and remove calls and then runs SkillTextFlow.
 * OnPowerLoadedAfterPreview does the same steps through the preview calls only. Both methods reuse
 * the scratch lists same, rightDatas and leftDatas, and each pass clears them before use.
 * OnRangeEffectUnit reports the same left and right neighbours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Skill_ExchangeSlot : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectUnit
{
    /// <summary>
    /// Scratch list of units to drop from both sides. A unit found on both sides is added twice,
    /// which List.Remove handles without error.
    /// </summary>
    List<ShipUnitController> same = new List<ShipUnitController>();

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        // Reacts only to power loaded into the unit that owns this skill.
        if (powerData.shipUnitController != shipUnitController) return;

        var rights = GetDirUnitsByTag(ShipUnitTag.NoLimit, Vector2Int.right);
        var lefts = GetDirUnitsByTag(ShipUnitTag.NoLimit, Vector2Int.left);

        // A unit seen on both sides, or one with no slots, has nothing to trade, so it is dropped
        // from both lists.
        same.Clear();
        foreach (var data in rights)
        {
            if (lefts.Contains(data) || data.unitSlots.Count == 0) same.Add(data);
        }
        foreach (var data in lefts)
        {
            if (rights.Contains(data) || data.unitSlots.Count == 0) same.Add(data);
        }
        foreach (var data in same)
        {
            rights.Remove(data);
            lefts.Remove(data);
        }

        // The swap needs at least one unit on each side; otherwise nothing is exchanged.
        if (rights.Count == 0 || lefts.Count == 0) return;
        // The shorter list is padded by repeating its entries from the start, so every unit in the
        // longer list gets a partner. With one right unit R and three left units, R is added twice
        // and the pairs become R-L1, R-L2 and R-L3.
        if (rights.Count < lefts.Count)
        {
            for (int i = 0, n = lefts.Count - rights.Count; i < n; i++)
            {
                rights.Add(rights[i]);
            }
        }
        else if (rights.Count > lefts.Count)
        {
            for (int i = 0, n = rights.Count - lefts.Count; i < n; i++)
            {
                lefts.Add(lefts[i]);
            }
        }

        // A unit repeated by the padding swaps again with each later partner, so slots move along.
        // With R-L1 and then R-L2, L1 ends with R's slots, R ends with L2's, and L2 ends with
        // L1's.
        for (int i = 0; i < rights.Count; i++)
        {
            // Both slot lists are copied before either is cleared, because the loops below rebuild
            // unitSlots from these copies.
            rightDatas.Clear();
            leftDatas.Clear();
            foreach (var slot in rights[i].unitSlots)
            {
                rightDatas.Add(slot);
            }
            foreach (var slot in lefts[i].unitSlots)
            {
                leftDatas.Add(slot);
            }
            // Each slot's power is taken out of the old owner's container before the slot leaves.
            // This way a container only counts power from the slots it holds.
            foreach (var slot in rights[i].unitSlots)
            {
                if (slot.powerData != null)
                    rights[i].powerDataContainer.RemovePowerData(slot.powerData);
            }
            rights[i].unitSlots.Clear();

            foreach (var slot in lefts[i].unitSlots)
            {
                if (slot.powerData != null)
                    lefts[i].powerDataContainer.RemovePowerData(slot.powerData);
            }
            lefts[i].unitSlots.Clear();

            // Each slot is handed over with its power, and its owner reference is pointed at the
            // new unit.
            foreach (var slot in leftDatas)
            {
                rights[i].unitSlots.Add(slot);
                if (slot.powerData != null)
                    rights[i].powerDataContainer.AddPowerData(slot.powerData);
                slot.shipUnitController = rights[i];
            }
            foreach (var slot in rightDatas)
            {
                lefts[i].unitSlots.Add(slot);
                if (slot.powerData != null)
                    lefts[i].powerDataContainer.AddPowerData(slot.powerData);
                slot.shipUnitController = lefts[i];
            }

            // Both units redraw their slots after each pair is swapped.
            rights[i].shipUnitVisual.RefreshSlots();
            lefts[i].shipUnitVisual.RefreshSlots();
        }

        SkillTextFlow();
    }

    /// <summary>
    /// Copies of the current pair's right and left slots, shared by both power methods.
    /// </summary>
    List<ShipUnitSlot> rightDatas = new List<ShipUnitSlot>();
    List<ShipUnitSlot> leftDatas = new List<ShipUnitSlot>();

    /// <summary>
    /// This path mirrors the live exchange step for step but uses the preview container calls, so
    /// the live container totals are left alone.
    /// </summary>
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        var rights = GetDirUnitsByTag(ShipUnitTag.NoLimit, Vector2Int.right);
        var lefts = GetDirUnitsByTag(ShipUnitTag.NoLimit, Vector2Int.left);

        same.Clear();
        foreach (var data in rights)
        {
            if (lefts.Contains(data) || data.unitSlots.Count == 0) same.Add(data);
        }
        foreach (var data in lefts)
        {
            if (rights.Contains(data) || data.unitSlots.Count == 0) same.Add(data);
        }
        foreach (var data in same)
        {
            rights.Remove(data);
            lefts.Remove(data);
        }

        if (rights.Count == 0 || lefts.Count == 0) return;
        if (rights.Count < lefts.Count)
        {
            for (int i = 0, n = lefts.Count - rights.Count; i < n; i++)
            {
                rights.Add(rights[i]);
            }
        }
        else if (rights.Count > lefts.Count)
        {
            for (int i = 0, n = rights.Count - lefts.Count; i < n; i++)
            {
                lefts.Add(lefts[i]);
            }
        }

        for (int i = 0; i < rights.Count; i++)
        {
            rightDatas.Clear();
            leftDatas.Clear();
            foreach (var slot in rights[i].unitSlots)
            {
                rightDatas.Add(slot);
            }
            foreach (var slot in lefts[i].unitSlots)
            {
                leftDatas.Add(slot);
            }
            foreach (var slot in rights[i].unitSlots)
            {
                if (slot.powerData != null)
                    rights[i].powerDataContainer.RemovePowerDataPreview(slot.powerData);
            }
            rights[i].unitSlots.Clear();

            foreach (var slot in lefts[i].unitSlots)
            {
                if (slot.powerData != null)
                    lefts[i].powerDataContainer.RemovePowerDataPreview(slot.powerData);
            }
            lefts[i].unitSlots.Clear();

            foreach (var slot in leftDatas)
            {
                rights[i].unitSlots.Add(slot);
                if (slot.powerData != null)
                    rights[i].powerDataContainer.AddPowerDataPreview(slot.powerData);
                slot.shipUnitController = rights[i];
            }
            foreach (var slot in rightDatas)
            {
                lefts[i].unitSlots.Add(slot);
                if (slot.powerData != null)
                    lefts[i].powerDataContainer.AddPowerDataPreview(slot.powerData);
                slot.shipUnitController = lefts[i];
            }

            rights[i].shipUnitVisual.RefreshSlots();
            lefts[i].shipUnitVisual.RefreshSlots();
        }
    }

    /// <summary>
    /// Passes each unit in the left and right directions, filtered by the NoLimit tag, to the
    /// action.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((unit) =>
        {
            action(unit);
        }, ShipUnitTag.NoLimit, Vector2Int.left, Vector2Int.right);
    }
}
