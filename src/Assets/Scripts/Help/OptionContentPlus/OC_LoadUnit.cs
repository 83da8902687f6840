/*
 * Offers the unit saved in the current save's bounty slot, or a random rarity-1 unit if the slot
 * is empty. Do adds that unit to the inventory and clears the slot so the next load picks afresh.
 */
using Lean.Localization;
using UnityEngine;

public class OC_LoadUnit : OptionContent
{
    UnitData target;

    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        target = Singleton<SaveManager>.Instance().GetCurrentSaveShipData().unitDataForBountyEventSaveAndLoad;
        if (target == null)
        {
            // This random unit is not written back to the save slot.
            target = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.OnlyRare_1, RandomUnitLimit.Null, 0, null);
        }
        if (target == null)
        {
            // With no unit at all, the order placeholder gets generic Unit text and Check refuses
            // the option.
            des = des.Replace("[" + order.ToString() + "]", LeanLocalization.GetTranslationText("Unit"));
            return;
        }
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(target.GetData().Name), RareColor.GetColorByRare(target.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(target, ItemType.ShipUnit));
        }
    }
    public override bool Check()
    {
        if (target == null)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddItem(target);
        // The slot is cleared after the item is added, so taking the unit once empties the slot.
        Singleton<SaveManager>.Instance().GetCurrentSaveShipData().unitDataForBountyEventSaveAndLoad = null;
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(target.GetData().Name), RareColor.GetColorByRare(target.GetData().Rare));
    }
}
