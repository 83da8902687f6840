/*
 * When this treasure itself is added, sets the global shipCenterAsLine flag. Every centre cell is
 * reported as its effect range.
 */
using UnityEngine;

public class TS_CenterAsLine : TreasureSkill, IAdd, IRangeEffectCell
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Define.defineValue.shipCenterAsLine = true;
        }
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        foreach (var item in GetShipCenterCell())
        {
            action.Invoke(item);
        }
    }
}
