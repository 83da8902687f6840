/*
 * Cell states: Locked aliases None as 0, so the two are indistinguishable.
 */
using UnityEngine;

public enum ShipCellStatus
{
    None, Empty, Equipped, Locked = None
}
