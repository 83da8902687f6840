/*
 * When this treasure itself is added, adds every treasure id in args to the item manager. OnAdd
 * calls for other treasures are ignored by the identity check.
 */
using UnityEngine;

public class TS_AddTreasures : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            for (int i = 0; i < args.Count; i++)
            {
                Singleton<ItemManager>.Instance().AddTreasure(args[i]);
            }
        }
    }
}
