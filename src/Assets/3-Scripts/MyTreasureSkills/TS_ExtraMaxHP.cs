/*
 * When its own treasure is added, passes args[0] to the player ship's SetMaxHP_Normal.
 */
using UnityEngine;

/// <summary>
/// 最大体力+n
/// </summary>
public class TS_ExtraMaxHP : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
    }
}
