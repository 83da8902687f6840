/*
 * Rolls a number with Utils.UtilsClass.RandomRange(0, 6) when the process starts, stores it in the
 * talent counter, and grants one fixed pair of items chosen by that roll and by the ship type.
 * Shield and Exchange ships each have their own table of six pairs. Any other ship type still
 * records the roll and blinks, but gets no items.
 */
using DG.Tweening;
using UnityEngine;

public class TA_Adviser : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        var t = Utils.UtilsClass.RandomRange(0, 6);
        // Writing count persists the roll into talent.count through the callback set in
        // TalentSkill.Init.
        count.Value = t;

        // The slot blinks before the items are granted, whichever branch runs below.
        Blink();

        if (shipData.shipType == ShipType.Shield)
        {
            // Each branch handles one roll value from 0 to 5, and a roll with no matching branch
            // grants nothing.
            if (t == 0)
            {
                Singleton<ItemManager>.Instance().AddItem(11006, 1);
                Singleton<ItemManager>.Instance().AddItem(11808, 1);
            }
            else if (t == 1)
            {
                Singleton<ItemManager>.Instance().AddItem(11803, 1);
                Singleton<ItemManager>.Instance().AddItem(11802, 1);
            }
            else if (t == 2)
            {
                Singleton<ItemManager>.Instance().AddItem(12801, 1);
                Singleton<ItemManager>.Instance().AddItem(11014, 1);
            }
            else if (t == 3)
            {
                Singleton<ItemManager>.Instance().AddItem(11809, 1);
                Singleton<ItemManager>.Instance().AddItem(12004, 1);
            }
            else if (t == 4)
            {
                Singleton<ItemManager>.Instance().AddItem(15001, 1);
                Singleton<ItemManager>.Instance().AddItem(15802, 1);
            }
            else if (t == 5)
            {
                Singleton<ItemManager>.Instance().AddItem(12803, 1);
                Singleton<ItemManager>.Instance().AddItem(12010, 1);
            }
        }
        else if (shipData.shipType == ShipType.Exchange)
        {
            if (t == 0)
            {
                Singleton<ItemManager>.Instance().AddItem(23004, 1);
                Singleton<ItemManager>.Instance().AddItem(23005, 1);
            }
            else if (t == 1)
            {
                Singleton<ItemManager>.Instance().AddItem(21858, 1);
                // Some Exchange entries pass a quantity of 2 rather than 1: the second item for
                // rolls 1, 2 and 5, and the first item for roll 4.
                Singleton<ItemManager>.Instance().AddItem(21859, 2);
            }
            else if (t == 2)
            {
                Singleton<ItemManager>.Instance().AddItem(22003, 1);
                Singleton<ItemManager>.Instance().AddItem(21855, 2);
            }
            else if (t == 3)
            {
                Singleton<ItemManager>.Instance().AddItem(21802, 1);
                Singleton<ItemManager>.Instance().AddItem(21010, 1);
            }
            else if (t == 4)
            {
                Singleton<ItemManager>.Instance().AddItem(22802, 2);
                Singleton<ItemManager>.Instance().AddItem(21839, 1);
            }
            else if (t == 5)
            {
                Singleton<ItemManager>.Instance().AddItem(21004, 1);
                Singleton<ItemManager>.Instance().AddItem(21807, 2);
            }
        }
    }
}
