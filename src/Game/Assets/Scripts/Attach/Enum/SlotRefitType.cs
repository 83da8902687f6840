/*
 * Thirteen slot refit operations valued 0 through 12; reordering shifts stored integers.
 */
using UnityEngine;

public enum SlotRefitType
{
    AddWhite,AddBlue,AddPurple,AddHighest,AddLowest,RemoveHighest,RemoveLowest,DemoteHighest,
    AddEquiptLimit,SubEquiptLimit,Duplicate, AddPowerAdded, ClearSlot
}
