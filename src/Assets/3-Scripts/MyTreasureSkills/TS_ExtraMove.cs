/*
 * When its own treasure is added, passes args[0] to the player ship's SetMaxExchange_Normal.
 */
using UnityEngine;

/// <summary>
/// #上限+n
/// </summary>
public class TS_ExtraMove : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxExchange_Normal(args[0]);
    }
}
