/*
 * Picks a random ship unit whose rarity tier comes from a counter stored under this option's
 * eventID. The args supply only the unit limit and the third picker argument.
 */
using Lean.Localization;
using Tool.Database;

public class OC_RandomShipUnitBySignRare : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {

        int currentRare = GetDicValue(option.eventID);
        // This default is used for any counter value outside 0 to 2, including -1.
        RandomRareLimit randomRareLimit = RandomRareLimit.OnlyRare_1;

        // Counter 0 selects OnlyRare_1, 1 selects OnlyRare_2 and 2 selects OnlyRare_3. A counter
        // of 5, for example, falls to default and keeps OnlyRare_1.
        switch (currentRare)
        {
            case 0:
                randomRareLimit = RandomRareLimit.OnlyRare_1;
                break;
            case 1:
                randomRareLimit = RandomRareLimit.OnlyRare_2;
                break;
            case 2:
                randomRareLimit = RandomRareLimit.OnlyRare_3;
                break;
            default:
                break;
        }

        // Args start at the unit limit here: args[0] is the RandomUnitLimit and args[1] the third
        // picker argument, and they default to Null and 0 when omitted.
        if (args.Length == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(randomRareLimit, (RandomUnitLimit)args[0], args[1]);
        }
        else if (args.Length == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(randomRareLimit, (RandomUnitLimit)args[0], 0);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(randomRareLimit, RandomUnitLimit.Null, 0);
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
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));

        ItemManager.Instance().AddItem(unitData);
    }
}
