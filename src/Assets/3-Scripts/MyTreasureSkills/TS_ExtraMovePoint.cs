/*
 * When its own treasure is added, passes args[0] to the player ship's SetMaxMove.
 */
using UnityEngine;

/// <summary>
/// 移动上限+n
/// </summary>
public class TS_ExtraMovePoint : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(args[0]);
    }
}
