/*
 * When this treasure itself is added, sets the global autoPower flag. Nothing here clears it.
 */
using UnityEngine;

public class TS_AutoPowerUp : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Define.defineValue.autoPower = true;
        }
    }
}
