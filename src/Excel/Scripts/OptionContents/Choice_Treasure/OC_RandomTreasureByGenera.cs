/*
 * Picks a random treasure of the genus in args[0], with an optional rarity limit in args[1], shows
 * its colored name, and adds it to the treasure inventory in Do. A null pick hides the option.
 */
using Lean.Localization;
using Tool.Database;


public class OC_RandomTreasureByGenera : OptionContent
{
    DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // Only exactly two args apply the rarity limit. One arg, or more than two, uses
        // RandomRareLimit.Null, while args[0] is read in both branches.
        if (args.Length == 2)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomTypeByGenera(args[0], (RandomRareLimit)args[1]);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomTypeByGenera(args[0], RandomRareLimit.Null);
        }


        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }

    }

    public override void Do()
    {
        ItemManager.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare));

    }
}
