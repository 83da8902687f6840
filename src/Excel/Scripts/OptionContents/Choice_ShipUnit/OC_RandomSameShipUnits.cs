/*
 * Picks one random ship unit under optional rarity and unit limits and, when chosen, gives the
 * player two copies of it. A null pick hides the option and makes Check fail.
 */
using Lean.Localization;
using Tool.Database;
using Utils;


public class OC_RandomSameShipUnits : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        // Args are positional. Missing trailing args fall back to RandomUnitLimit.Null and 0, and
        // zero or more than three args apply no limits at all.
        if (args.Length == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2]);
        }
        else if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0);
        }

        if (unitData == null)
        {
            option.isHide = true;
            return;
        }

        // Item info is attached only when ReplayceOrder returns true.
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

        ItemManager.Instance().AddItem(unitData);

        // The second copy is a separate object from Clone, so the inventory does not receive the
        // same UnitData reference twice.
        UnitData tempData = (UnitData)unitData.Clone();

        ItemManager.Instance().AddItem(tempData);
    }
}
