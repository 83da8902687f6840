/*
 * Picks a random ship unit that has at least one power slot, using args[0] to args[2], which must
 * all be present. In Do it installs the refit types listed from args[3] onward and then adds the
 * unit to inventory.
 */
using Lean.Localization;
using Tool.Database;
using UnityEngine;

public class OC_RandomShipUnitAndAddSlot : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = RandomTypes.RandomByShipUnitByRandomTypeFunc((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], func: data =>
           {
               if (data.PowerSlot.Length == 0)
                   return false;

               return true;

           });

        if (unitData == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));

        //加能力芯片
        for (int i = 3; i < args.Length; i++)
        {
            unitData.slotRefitTypes.Add((SlotRefitType)args[i]);
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(UnitData.GetRefitString((SlotRefitType)args[i])));
        }

        // Added after the refits, so the inventory entry already carries them.
        ItemManager.Instance().AddItem(unitData);
    }
}
