/*
 * Option contents that grant treasures. The choice variants roll a random list in Check, so Check
 * must run before Do; Do hangs the option up, opens WantedManager's choice UI and ends the event
 * from that UI's callback. The direct variants build ItemTreasure objects in OnOptionInit from ids
 * in args or from event dictionaries, write each treasure's localized, rarity-coloured name into
 * the description and register it with SignItemInfo, and most of them hide the option when nothing
 * resolves. Their Do adds each resolved treasure to ItemManager and echoes its name into the next
 * description.
 */
using Lean.Localization;
using Tool.Database;
using System.Collections.Generic;

/// <summary>
/// 获得随机稀有度星盘
/// </summary>
public class OC_TreasureChoice : OptionContent
{

    List<DataTreasure> dataTreasures;

    public override bool Check()
    {
        // Exactly one argument is read as a RandomRareLimit; any other count, including none,
        // rolls without a limit.
        if (args.Length == 1)
        {
            // Rolls one more than treasureChoiceNum, so a configured 3 offers 4 treasures.
            dataTreasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum + 1, (RandomRareLimit)args[0]);
        }
        else
        {
            dataTreasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum + 1, RandomRareLimit.Null);
        }

        // An empty roll makes the option unavailable, and Do uses whichever list the last Check
        // produced.
        if (dataTreasures.Count == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        option.isHangUp = true;
        // The event ends through the callback whether or not a treasure was picked.
        Singleton<WantedManager>.Instance().ShowTreasureChioce(dataTreasures, null, (bool chosen) =>
        {
            ToEventOver();
        });
    }
}
/// <summary>
/// 换宝物选宝物
/// </summary>
public class OC_TreasureChoices : OptionContent
{
    List<DataTreasure> dataTreasures;
    public override bool Check()
    {
        // args[0] shifts the count relative to the configured number and args[2] sets the rarity
        // limit; treasureChoiceNum 3 with args[0] = 4 rolls 5.
        dataTreasures = dataTreasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum + args[0]-2, (RandomRareLimit)args[2]);
        if (dataTreasures.Count == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void Do()
    {
        option.isHangUp = true;
        // args[1] is passed to the multi-choice UI along with the rolled list.
        Singleton<WantedManager>.Instance().ShowTreasureChioces(dataTreasures, args[1], null, (bool chosen) =>
       {
           if (!chosen)
           {
               // Declining moves the jump target up by one, so the event continues to the entry
               // after the one used when a treasure is chosen.
               option.jumpID++;
           }
           ToEventOver();
       });
    }
}

/// <summary>
/// 获得宝物
/// </summary>
public class OC_Treasure : OptionContent
{
    private ItemTreasure itemTreasure;

    public override void OnOptionInit(ref string des)
    {
        // args[0] is the treasure id; when dataTreasure is null the option is hidden instead of
        // shown.
        itemTreasure = new ItemTreasure(args[0], ItemType.Treasure);

        if (itemTreasure.dataTreasure == null)
        {
            option.isHide = true;
        }
        else if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(itemTreasure.dataTreasure.Name), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare)))
        {
            // SignItemInfo runs only when ReplayceOrder reports that it placed the name into the
            // description.
            SignItemInfo(itemTreasure);
        }
    }

    public override void Do()
    {
        // Repeats the init guard so an unresolved id adds nothing.
        if (itemTreasure.dataTreasure == null)
        {
            return;
        }
        Singleton<ItemManager>.Instance().AddTreasure(itemTreasure);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(itemTreasure.dataTreasure.Name), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare));
    }

}
/// <summary>
/// 获得宝物
/// </summary>
public class OC_Treasures : OptionContent
{
    private List<ItemTreasure> itemTreasures = new List<ItemTreasure>();

    public override void OnOptionInit(ref string des)
    {
        // Every argument adds an entry, resolved or not, so itemTreasures[i] always matches
        // args[i]; unresolved ids are skipped here and in Do, and the option stays visible even
        // when none resolve.
        for (int i = 0; i < args.Length; i++)
        {
            itemTreasures.Add(new ItemTreasure(args[i], ItemType.Treasure));

            if (itemTreasures[i].dataTreasure != null && ReplayceOrder(ref des, LeanLocalization.GetTranslationText(itemTreasures[i].dataTreasure.Name), RareColor.GetColorByRare(itemTreasures[i].dataTreasure.Rare)))
            {
                SignItemInfo(itemTreasures[i]);
            }
        }
    }

    public override void Do()
    {
        foreach (var item in itemTreasures)
        {
            if (item.dataTreasure != null)
            {
                Singleton<ItemManager>.Instance().AddTreasure(item);
                AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(item.dataTreasure.Name), RareColor.GetColorByRare(item.dataTreasure.Rare));
            }
        }

    }
}
/// <summary>
/// 获得字典里的宝物
/// </summary>
public class OC_TreasureByDic : OptionContent
{
    private ItemTreasure itemTreasure;

    public override void OnOptionInit(ref string des)
    {
        // The treasure id is the value stored in the event dictionary under this option's own
        // eventID.
        itemTreasure = new ItemTreasure(GetDicValue(option.eventID), ItemType.Treasure);

        if (itemTreasure.dataTreasure == null)
        {
            option.isHide = true;
        }
        else if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(itemTreasure.dataTreasure.Name), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare)))
        {
            SignItemInfo(itemTreasure);
        }
    }

    public override void Do()
    {
        if (itemTreasure.dataTreasure == null)
        {
            return;
        }
        Singleton<ItemManager>.Instance().AddTreasure(itemTreasure);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(itemTreasure.dataTreasure.Name), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare));
    }

}
/// <summary>
/// 获得字典里的宝物
/// </summary>
public class OC_TreasureByDicEventID : OptionContent
{
    private ItemTreasure itemTreasure;

    public override void OnOptionInit(ref string des)
    {
        // Works like OC_TreasureByDic but reads the dictionary entry of the event id given in
        // args[0].
        itemTreasure = new ItemTreasure(GetDicValue(args[0]), ItemType.Treasure);

        if (itemTreasure.dataTreasure == null)
        {
            option.isHide = true;
        }
        else if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(itemTreasure.dataTreasure.Name), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare)))
        {
            SignItemInfo(itemTreasure);
        }
    }

    public override void Do()
    {
        if (itemTreasure.dataTreasure == null)
        {
            return;
        }
        Singleton<ItemManager>.Instance().AddTreasure(itemTreasure);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(itemTreasure.dataTreasure.Name), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare));
    }

}
/// <summary>
/// 获得字典里的宝物-数组
/// </summary>
public class OC_TreasuresByDicList : OptionContent
{

    private List<ItemTreasure> itemTreasures = new List<ItemTreasure>();

    public override void OnOptionInit(ref string des)
    {

        // args[0] selects the dictionary list of ids; a missing list hides the option.
        var it = GetDicListValue(args[0]);

        if (it == null)
        {
            option.isHide = true;
            return;
        }

        foreach (var item in it)
        {
            itemTreasures.Add(new ItemTreasure(item, ItemType.Treasure));
        }

        // This catches an existing but empty list; ids that fail to resolve still count here and
        // are skipped later.
        if (itemTreasures.Count == 0)
        {
            option.isHide = true;
            return;
        }

        foreach (var item in itemTreasures)
        {
            if (item.dataTreasure != null && ReplayceOrder(ref des, LeanLocalization.GetTranslationText(item.dataTreasure.Name), RareColor.GetColorByRare(item.dataTreasure.Rare)))
            {
                SignItemInfo(item);
            }
        }

    }

    public override void Do()
    {
        // Only resolved entries are granted, in list order.
        foreach (var item in itemTreasures)
        {
            if (item.dataTreasure != null)
            {
                Singleton<ItemManager>.Instance().AddTreasure(item);
                AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(item.dataTreasure.Name), RareColor.GetColorByRare(item.dataTreasure.Rare));
            }
            
        }

    }
}
