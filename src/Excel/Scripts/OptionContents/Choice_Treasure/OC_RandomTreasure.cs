/*
 * Picks a random treasure under an optional rarity limit (args[0]) and shows its translated name
 * in its rarity color. Do adds it to the treasure inventory. A null pick hides the option.
 */
using Lean.Localization;
using Tool.Database;

public class OC_RandomTreasure : OptionContent
{
    DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        if (args.Length == 1)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[0]);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null);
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
        // Wraps the treasure in a new ItemTreasure here instead of reusing the one passed to
        // SignItemInfo.
        ItemManager.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare));

    }
}
