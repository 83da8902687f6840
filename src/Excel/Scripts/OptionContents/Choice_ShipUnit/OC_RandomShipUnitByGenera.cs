/*
 * Picks a random ship unit of the genus given in args[0], optionally narrowed by rarity and unit
 * limits, shows its colored name, and adds it to inventory in Do. Check passes only when a unit
 * was picked.
 */
using Lean.Localization;
using Tool.Database;

public class OC_RandomShipUnitByGenera : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        // Omitted trailing args fall back to Null limits and 0. Zero args, or more than four, skip
        // every call and leave unitData as it was, so a null value hides the option.
        if (args.Length == 4)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], (RandomRareLimit)args[1], (RandomUnitLimit)args[2], args[3]);
        }
        else if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], (RandomRareLimit)args[1], (RandomUnitLimit)args[2], 0);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], (RandomRareLimit)args[1], RandomUnitLimit.Null, 0);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], RandomRareLimit.Null, RandomUnitLimit.Null, 0);
        }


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
        if (unitData != null)
        {
            return true;
        }

        return false;
    }

    public override void Do()
    {
        // Relies on Check having passed, since unitData is not tested again here.
        ItemManager.Instance().AddItem(unitData);

        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));

    }
}
