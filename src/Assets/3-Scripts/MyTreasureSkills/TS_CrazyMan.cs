/*
 * On receiving its own treasure, rolls one random cannon of any rarity, adds args[0] AddPowerAdded
 * refit slots to it, and puts it in the inventory.
 */
using UnityEngine;
using static Tool.Database.DataShipUnitManager;
using Tool.Database;

public class TS_CrazyMan : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            var unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Cannon);
            for (int i = 0; i < args[0]; i++)
            {
                unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
            }
            Singleton<ItemManager>.Instance().AddItem(unitData);
        }
    }
}
