/*
 * On process init, increments the global shopTreasureByTimes value by one and does nothing else.
 */
using UnityEngine;

public class TA_TwiceShopTreasure : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Define.defineValue.shopTreasureByTimes++;
    }
}
