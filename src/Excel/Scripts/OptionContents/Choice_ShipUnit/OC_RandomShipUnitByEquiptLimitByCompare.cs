/*
 * Picks a random ship unit constrained by an equip-limit value (args[0]) compared through a
 * CompareTag (args[1]), plus optional rarity and unit limits. Do adds the unit to inventory. A
 * null pick hides the option and fails Check.
 */
using Lean.Localization;

using Tool.Database;


public class OC_RandomShipUnitByEquiptLimitByCompare : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        // Omitted trailing args default to RandomUnitLimit.Null, RandomRareLimit.Null and 0. With
        // fewer than two or more than five args, no call is made and unitData keeps its current
        // value, which hides the option when that value is null.
        if (args.Length == 5)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(args[0], (CompareTag)args[1], (RandomRareLimit)args[2], (RandomUnitLimit)args[3], args[4]);
        }
        else if (args.Length == 4)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(args[0], (CompareTag)args[1], (RandomRareLimit)args[2], (RandomUnitLimit)args[3], 0);
        }
        else if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(args[0], (CompareTag)args[1], (RandomRareLimit)args[2], RandomUnitLimit.Null, 0);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(args[0], (CompareTag)args[1], RandomRareLimit.Null, RandomUnitLimit.Null, 0);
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
        if (unitData == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        ItemManager.Instance().AddItem(unitData);

        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));

    }
}
