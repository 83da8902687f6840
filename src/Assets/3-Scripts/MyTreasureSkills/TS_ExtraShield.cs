/*
 * When its own treasure is added, passes args[0] to the player ship's SetMaxShield.
 */
using UnityEngine;

/// <summary>
/// 护盾上限+n
/// </summary>
public class TS_ExtraShield : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(args[0]);
    }
}
