/*
 * Picks a random ship unit matching the type, slot and upgrade rules stored under keys 1710–1712.
 * It may level the unit up or add a white slot refit, then shows its name coloured by rarity in
 * the option text. Do grants the picked unit to the inventory.
 */
using Lean.Localization;
using Tool.Database;
using UnityEngine;
using Utils;

public class OC_GetUnitByValue_1710 : OptionContent
{
    UnitData unitData;

    //1710是类型，1711是插槽，1712是升级情况
    public override void OnOptionInit(ref string des)
    {
        int need = GetDicValue(1710);
        int slotNeed = GetDicValue(1711);
        int up = GetDicValue(1712);

        unitData = RandomTypes.RandomByShipUnitByRandomTypeFunc(RandomRareLimit.Null, RandomUnitLimit.Null, 2, null, (dataShipUnit) =>
        {
            // Slot rule: 2 requires two or more power slots, 1 exactly one, 0 none, and -1 any.
            // For the upgrade rule, only 2 filters anything, and it requires Rare above 0.
            int slotCount = dataShipUnit.PowerSlot.Length;
            //单位类型 need == -1时为任意
            if (need == dataShipUnit.Type || need == -1)
            {

                //槽位 -1时为任意
                if (slotNeed == 2 && slotCount >= 2 || (slotNeed == 1 && slotCount == 1) || (slotNeed == 0 && slotCount == 0) || slotNeed == -1)
                {
                    //等级 -1时为任意
                    if (up == 2 && dataShipUnit.Rare > 0 || up != 2)
                    {
                        return true;
                    }
                }
            }
            return false;
        });


        // With no match, unitData stays null, the description keeps its placeholder and Do grants
        // nothing.
        if (unitData == null)
        {
            Debug.LogError("has no such unit");
            return;
        }

        // An upgrade value of 1 levels the picked unit up once and 3 adds a white slot refit.
        // Other values change nothing after the pick.
        if (up == 1)
        {
            unitData.LvUp();
        }

        //增加白框
        if (up == 3)
        {
            unitData.slotRefitTypes.Add(SlotRefitType.AddWhite);
        }

        // Item info is attached only when ReplayceOrder reports that the name was placed.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name),RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }


    }
    public override void Do()
    {
        if (unitData != null)
        {
            Singleton<ItemManager>.Instance().AddItem(unitData);
        }
    }
}
