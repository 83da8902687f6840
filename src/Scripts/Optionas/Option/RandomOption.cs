/*
 * Event options in this file each subclass OptionContent to either hand out a random treasure or
 * strip something from the player: power weights, colour weights, ship units, inventory items or
 * shield. Most follow one sequence: OnOptionInit picks a target into a field, hides the option
 * when nothing can be picked, and writes the target's localized, rarity-coloured name into the
 * description; Check gates the option on that pick; Do applies the effect and queues the name for
 * the next description. Picks are shared with other options and events through a dictionary keyed
 * by event or jump IDs (GetDicValue/SetDicValue and the list variants). Unit-removal options set
 * option.isHangUp and hand control to SelectUnitPanel callbacks, which end the event through
 * ToEventOver or ToEventCancel.
 */
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 随机一个没获得过的核心烙印（直到 全部核心烙印都被获取一遍）
/// </summary>
public class OC_RandomTreasureByNoRepeat : OptionContent
{
    /// <summary>
    /// Set only in OnOptionInit and read by Check and Do, so Do depends on init having run and
    /// picked a treasure first.
    /// </summary>
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // IDs recorded earlier under this option's eventID; they go to the picker together with
        // the rarity limit, and each successful pick below adds to them.
        var ids = GetDicListValue(option.eventID);
        // Exactly one arg is read as a RandomRareLimit; zero args, or two or more, fall back to
        // RandomRareLimit.Null.
        if (args.Length == 1)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[0], ids);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, ids);
        }

        if (dataTreasure != null)
        {
            // Storing the new ID under the same eventID key means the next init of an option with
            // this event sees it in ids.
            SetDicListValue(option.eventID, dataTreasure.ID);
        }
        else
        {
            // Returning here leaves des with its placeholder unreplaced and dataTreasure null, so
            // Check also reports the option unavailable.
            option.isHide = true;
            return;
        }

        // The placeholder gets the translated name in its rarity colour; only when ReplayceOrder
        // returns true is the treasure attached as item info.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name),
                RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    /// <summary>
    /// Available only when OnOptionInit found a treasure.
    /// </summary>
    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // A fresh ItemTreasure is built from the stored data on each call, then the coloured name
        // is queued for the following description.
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name),
            RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

/// <summary>
/// Picks a treasure using the phase's three rarity values, keeping only the rarity tiers whose
/// indices appear in args.
/// </summary>
public class OC_RandomTreasureByRares : OptionContent
{
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        int rare_1 = 0;
        int rare_2 = 0;
        int rare_3 = 0;
        // The three values come from the current phase and are filled through the ref parameters
        // before any filtering.
        RandomTypes.GetRareByPhase(ref rare_1, ref rare_2, ref rare_3);
        // args is searched for the indices 0, 1 and 2 rather than read by position: args {0, 2}
        // keeps rare_1 and rare_3 and passes 0 for rare_2.
        if (!args.Contains(0))
        {
            rare_1 = 0;
        }
        if (!args.Contains(1))
        {
            rare_2 = 0;
        }

        if (!args.Contains(2))
        {
            rare_3 = 0;
        }

        // Unlike the eventID-keyed variant above, nothing is recorded, so repeated inits can land
        // on the same treasure.
        dataTreasure = RandomTypes.RandomDataTreasureByRare(rare_1, rare_2, rare_3);
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name),
                RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name),
            RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

/// <summary>
///  根据记录的索引随机一个对应稀有度的核心烙印
/// </summary>
public class OC_RandomTreasureBySignRare : OptionContent
{
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // The stored value for this eventID selects the tier: 0 gives OnlyRare_1, 1 gives
        // OnlyRare_2, 2 gives OnlyRare_3, and any other value keeps the OnlyRare_1 default set
        // just below.
        int index = GetDicValue(option.eventID);
        var rareLimit = RandomRareLimit.OnlyRare_1;
        switch (index)
        {
            case 0:
                rareLimit = RandomRareLimit.OnlyRare_1;
                break;
            case 1:
                rareLimit = RandomRareLimit.OnlyRare_2;
                break;
            case 2:
                rareLimit = RandomRareLimit.OnlyRare_3;
                break;
        }

        // No exclusion list is passed here, so only the rarity limit constrains the pick.
        dataTreasure = RandomTypes.RandomByTreasureByRandomType(rareLimit);
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name),
                RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name),
            RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

/// <summary>
/// 随机出指定稀有度的一个可获得的核心烙印
/// </summary>
public class OC_RandomTreasureRare : OptionContent
{
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // The three args go straight through as the three rarity values, so args must hold at
        // least three entries.
        dataTreasure = RandomTypes.RandomDataTreasureByRare(args[0], args[1], args[2]);
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name),
                RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name),
            RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

/// <summary>
/// 随机一个核心烙印，并且记录ID到SignDic中的对应Key
/// </summary>
public class OC_RandomTreasureSignDic : OptionContent
{
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {

        // One arg is read as a RandomRareLimit; any other count uses RandomRareLimit.Null.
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

        // The ID is keyed by the option's jumpID rather than its eventID, and is written during
        // init, before the player chooses anything.
        SetDicValue(option.jumpID, dataTreasure.ID);
        
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name),
                RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    /// <summary>
    /// Only the coloured name is queued here; this Do makes no AddTreasure call.
    /// </summary>
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name),
            RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

/// <summary>
/// 随机一个核心烙印，并且记录ID到SignDic中的对应Key(用EventID)
/// </summary>
public class OC_RandomTreasureSignDicEventID : OptionContent
{
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // args[0] is the dictionary key, and a stored -1 is treated as nothing recorded yet. A new
        // pick is stored under that key; otherwise the stored ID is reloaded, so every init with
        // the same key shows the same treasure.
        if (GetDicValue(args[0]) == -1)
        {
            // With two args, args[1] is the rarity limit; with one, the limit is Null; any other
            // length makes no pick on this pass.
            if (args.Length == 2)
            {
                dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[1]);
            }
            else if (args.Length == 1)
            {
                dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null);
            }

            if (dataTreasure == null)
            {
                option.isHide = true;
                return;
            }
            SetDicValue(args[0], dataTreasure.ID);
        }
        else
        {
            // The stored ID is resolved through DataTreasureManager instead of being picked again.
            dataTreasure = DataTreasureManager.Instance().GetDataByID(GetDicValue(args[0]));
        }

        // This check covers the lookup branch, where the stored ID may not resolve to a treasure.
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }
        
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name),
                RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name),
            RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

/// <summary>
/// 给定一个List输入，随机一个核心烙印，并且将ID添加进List中
/// </summary>
public class OC_RandomTreasureSignDicList : OptionContent
{
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // The dictionary's IDs are copied into a new list, so the picker never receives the stored
        // list itself; a null entry in the dictionary simply gives an empty list.
        List<int> dataTreasures = new List<int>();
        var ids = GetDicListValue(args[0]);
        if (ids != null)
        {
            foreach (var id in ids)
            {
                dataTreasures.Add(id);
            }
        }
        // Two args make args[1] the rarity limit; one arg means Null; any other length makes no
        // pick.
        if (args.Length == 2)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[1], dataTreasures);
        }
        else if (args.Length == 1)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, dataTreasures);
        }

        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        // The new ID is appended under args[0], growing the list that the next init reads.
        SetDicListValue(args[0], dataTreasure.ID);

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name),
                RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    /// <summary>
    /// Queues the coloured name and then grants a new copy of the treasure.
    /// </summary>
    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name),
            RareColor.GetColorByRare(dataTreasure.Rare));
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
    }
}
/// <summary>
/// Uses the fixed key 1570 to cycle through treasures, starting a new round once the picker returns
/// nothing with the recorded IDs.
/// </summary>
public class OC_RandomTreasure_1570 : OptionContent
{
    private DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        var ids = GetDicListValue(1570);
        dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, ids);

        if (dataTreasure != null)
        {
            SetDicListValue(1570, dataTreasure.ID);
        }
        else
        {
            // When the picker fails with the recorded list, for example because every eligible
            // treasure is already listed, the list is cleared and an unrestricted pick becomes the
            // first entry of a new round.
            ClearDicListValue(1570);
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null);
            if (dataTreasure != null)
            {
                SetDicListValue(1570, dataTreasure.ID);
            }
        }

        // Reached only if even the unrestricted pick fails.
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name),
                RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name),
            RareColor.GetColorByRare(dataTreasure.Rare));
    }
}
public class OC_RemoveAllInventoryItems : OptionContent
{
    public override void Do()
    {
        // With an empty inventory the option is redirected to the second entry of jumpID and
        // nothing is removed; otherwise option.jumpID is left unchanged.
        if (Singleton<ItemManager>.Instance().itemUnits.Count <= 0)
        {
            option.jumpID = jumpID[1];
            return;
        }
        Singleton<ItemManager>.Instance().RemoveAllItems();
    }
}

public class OC_RemoveAllPower : OptionContent
{
    /// <summary>
    /// True only when at least one power weight equals args[0]; an empty list gives false.
    /// </summary>
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count == 0)
        {
            return false;
        }

        foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            if (power.power == args[0])
            {
                return true;
            }
        }

        return false;
    }
    public override void Do()
    {
        // Matches are gathered first and removed in a second loop, so the enumeration over
        // powerWeights finishes before any removal call. Every entry equal to args[0] goes,
        // duplicates included.
        List<PowerWeight> removes = new List<PowerWeight>();
        foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            if (power.power == args[0])
            {
                removes.Add(power);
            }
        }

        foreach (var powerWeight in removes)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeight(powerWeight);
            // One info message is shown for each removed entry.
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), powerWeight.power));
        }
    }
}

public class OC_RemoveColorPower : OptionContent
{
    public override bool Check()
    {
        // Counts colour weights whose colour, cast to int, is listed in args.
        List<PowerColorWeight> lockeds = new List<PowerColorWeight>();
        foreach (var powerColor in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights)
        {
            if (args.Contains((int)powerColor.powerColor))
            {
                lockeds.Add(powerColor);
            }
        }
        // False when no colour matches or every colour matches, so removal always leaves at least
        // one colour weight. With colours A and B and args {A}, 1 of 2 match and the option is
        // offered; with args {A, B} it is not.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Count == lockeds.Count||
            lockeds.Count == 0)
        {
            return false;
        }

        return true;
    }
    
    public override void Do()
    {
        List<PowerColorWeight> removes = new List<PowerColorWeight>();
        foreach (var powerColor in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights)
        {
            if (args.Contains((int)powerColor.powerColor))
            {
                removes.Add(powerColor);
            }
        }

        foreach (var powerWeight in removes)
        {
            // The message is built from the entry before that entry is removed.
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), PowerData.GetPowerColorDes(powerWeight.powerColor)));
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerColorWeight(powerWeight);
        }
    }
}

public class OC_RemoveLowestPower : OptionContent
{
    public override bool Check()
    {
        // Needs at least two entries, so one is left after removing the lowest.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count <= 1)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // Sorts the ship's own list in place, ascending by power, so index 0 holds the lowest; the
        // new order persists afterwards. For example, powers 5, 2, 7 become 2, 5, 7 and the 2 is
        // removed.
        Singleton<ShipDatasManager>.Instance()
            .currentPlayerShipData.powerWeights.Sort((p1, p2) => { return p1.power.CompareTo(p2.power); });
        string order = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights[0].power.ToString();
        AddNextDesTranslatedRalace(order);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), order));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeightAt(0);
    }
}

public class OC_RemoveLowestPowerColor : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Count <= 1)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // CompareTo on the enum orders by underlying value, so "lowest" here means the smallest
        // enum value.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Sort((p1, p2) =>
        {
            return p1.powerColor.CompareTo(p2.powerColor);
        });
        string order = PowerData.GetPowerColorDes(Singleton<ShipDatasManager>.Instance()
            .currentPlayerShipData.powerColorWeights[0].powerColor);
        AddNextDesTranslatedRalace(order);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), order));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerColorWeightAt(0);
    }
}

public class OC_RemoveOtherPower : OptionContent
{
    public override bool Check()
    {
        // hasPower is inverted: it becomes false once a match is found, so Check returns true only
        // when some entry equals args[0].
        bool hasPower = true;
        foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            if (power.power == args[0])
            {
                hasPower = false;
                break;
            }
        }

        if (hasPower)
        {
            return false;
        }

        return true;
    }
    public override void Do()
    {
        List<PowerWeight> removes = new List<PowerWeight>();
        // Removes every entry whose power differs from args[0], keeping all matching ones; no info
        // messages are shown.
        foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            if (power.power != args[0])
            {
                removes.Add(power);
            }
        }

        foreach (var powerWeight in removes)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeight(powerWeight);
        }
    }
}

public class OC_RemovePowerByColor : OptionContent
{
    public override bool Check()
    {
        // An empty list can never match.
        int count = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Count;
        if (count == 0)
        {
            return false;
        }
        foreach (var color in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights)
        {
            if ((int)color.powerColor == args[0])
            {
                // A matching entry that is the only colour weight is skipped, and the loop then
                // ends with false. So [X] with args[0] = X is not offered, while [X, Y] is.
                if (count == 1)
                {
                    continue;
                }
                return true;
            }
        }

        return false;
    }
    public override void Do()
    {
        // At most args[1] matching entries are removed, taken in list order. Because the limit is
        // checked after adding, an args[1] of 0 or less still removes one.
        int powerCount = 0;
        List<PowerColorWeight> removes = new List<PowerColorWeight>();
        foreach (var color in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights)
        {
            if ((int)color.powerColor == args[0])
            {
                removes.Add(color);
                powerCount += 1;
                if (powerCount >= args[1])
                {
                    break;
                }
               
            }
        }

        foreach (var powerWeight in removes)
        {
            // Each removed colour's description is queued for the next text before the entry is
            // removed.
            AddNextDesTranslatedRalace(PowerData.GetPowerColorDes(powerWeight.powerColor));
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerColorWeight(powerWeight);
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), PowerData.GetPowerColorDes(powerWeight.powerColor)));
        }
    }
}

public class OC_RemovePowerByPoint : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count == 0)
        {
            return false;
        }

        foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {
            if (power.power == args[0])
            {
                return true;
            }
        }

        return false;
    }
    public override void Do()
    {
        // Same capped removal by point value: for example, args {3, 2} with three entries of power
        // 3 removes the first two.
        int powerCount = 0;
        List<PowerWeight> removes = new List<PowerWeight>();
        foreach (var power in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
        {

            if (power.power == args[0])
            {
                removes.Add(power);
                powerCount += 1;
                // The limit is checked after adding, so at least one match is removed whenever any
                // exists.
                if (powerCount >= args[1])
                {
                    break;
                }
            }
        }

        foreach (var powerWeight in removes)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeight(powerWeight);
            AddNextDesTranslatedRalace(powerWeight.power.ToString());
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), powerWeight.power));
        }
    }
}

public class OC_RemoveRandomShipUnit : OptionContent
{
    /// <summary>
    /// Filled by OnOptionInit; Check and Do rely on it.
    /// </summary>
    private UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUnit();
        // With no unit available, the "[order]" placeholder gets the generic translated "Unit"
        // text. The option is not hidden, but Check returns false.
        if (unitData==null)
        {
            des = des.Replace("[" + order + "]", LeanLocalization.GetTranslationText("Unit"));
            return;
        }
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name),
                RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public override bool Check()
    {
        if (unitData==null)
        {
            return false;
        }

        return true;
    }
    public override void Do()
    {
        if (unitData != null)
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), 
                RareColor.GetColorByRare(unitData.GetData().Rare));
            // The null guard repeats Check's condition, so Do does nothing if it is reached
            // without a unit.
            UnitData.RemovePlayerUnit(unitData);
        }
    }
}

/// <summary>
/// 随机移除一个单位，并且将单位id记录到SignDic的EventId对应的key值中
/// </summary>
public class OC_RemoveRandomShipUnitSignDic : OptionContent
{
    private UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUnit();
        if (unitData == null)
        {
            des = des.Replace("[" + order + "]", LeanLocalization.GetTranslationText("Unit"));
            return;
        }

        // Records the unit id under the EventGroup of the first encounter event at init time,
        // before the player chooses. This requires dataEncounterEvents to have at least one entry.
        SetDicValue(option.encounterEvent.dataEncounterEvents[0].EventGroup, unitData.id);

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name),
                RareColor.GetColorByRare(unitData.GetData().Rare)))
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
        if (unitData != null)
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name),
                RareColor.GetColorByRare(unitData.GetData().Rare));
            UnitData.RemovePlayerUnit(unitData);
        }
    }
}
public class OC_RemoveShield : OptionContent
{
    public override void Do()
    {
        // Passes the negated current maxShield, for example 30 becomes -30.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData
            .SetMaxShield(-Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxShield);
    }
}

public class OC_RemoveShipUnit : OptionContent
{
    private List<UnitData> unitDatas;
    public override void OnOptionInit(ref string des)
    {
        // args are unit IDs, and each index i has its own "[order-i]" placeholder in des.
        unitDatas = GetUnits(args.ToList());
        for (int i = 0; i < args.Length; i++)
        {
            // Placeholders past the number of units found are filled with the translated name of
            // the ship-unit data whose ID is args[0].
            if (unitDatas.Count < i + 1)
            {
                des = des.Replace("[" + order + "-" + i + "]",
                    LeanLocalization.GetTranslationText(DataShipUnitManager.Instance().GetDataByID(args[0]).Name));
                continue;
            }
            if (Replayce(ref des, "[" + order + "-" + i + "]", LeanLocalization.GetTranslationText(unitDatas[i].GetData().Name),
                    RareColor.GetColorByRare(unitDatas[i].GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitDatas[i], ItemType.ShipUnit));
            }
        }
        
    }

    public override bool Check()
    {
        // Offered only when a unit was found for every arg.
        if (unitDatas.Count<args.Length)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        // Removes every unit found at init.
        for (int i = 0; i < unitDatas.Count; i++)
        {
            UnitData.RemovePlayerUnit(unitDatas[i]);
        }
    }
}

public class OC_RemoveUnitGetStarCoin : OptionContent
{
    public override bool Check()
    {
        if (GetUnitNum() == 0)
        {
            return false;
        }

        return true;
    }
    public override void Do()
    {
        // The option is put on hold before the panel opens; the event is finished later from the
        // panel callbacks.
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, panel =>
        {
            // Passes no filter and a count of 1, where OC_RemoveUnits passes args[0] in the same
            // position.
            panel.Init(null, Remove, ToEventOver, ToEventCancel, option.des, 1, true);
        });
    }

    void Remove(List<UnitData> unitDatas)
    {
        // A null first selection sends the game straight to event 1544 and removes nothing.
        if (unitDatas[0]==null)
        {
            EncounterEvent.Event(1544);
            return;
        }
        UnitData.RemovePlayerUnit(unitDatas[0]);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name),
            RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
        // The removed unit's rarity picks the follow-up: 0 gives 1541, 1 gives 1542, and any other
        // rarity gives 1543. ToEventOver then finishes the event.
        if (unitDatas[0].GetData().Rare == 0)
        {
            option.jumpID = 1541;
        }
        else if(unitDatas[0].GetData().Rare == 1)
        {
            option.jumpID = 1542;
        }
        else
        {
            option.jumpID = 1543;
        }
        ToEventOver();
    }
   
}

public class OC_RemoveUnitInvest : OptionContent
{
    public override bool Check()
    {
        if (GetUnitNum() == 0)
        {
            return false;
        }

        return true;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(null,Remove,ToEventOver,ToEventCancel,option.des, 1,true);
        });
    }

    private void Remove(List<UnitData> unitDatas)
    {
        // Guards against both a null unit and a unit without data before anything is removed.
        DataShipUnit dataShipUnit = unitDatas[0] == null ? null : unitDatas[0].GetData();
        if (dataShipUnit == null)
        {
            EncounterEvent.Event(1532);
            return;
        }
        UnitData.RemovePlayerUnit(unitDatas[0]);
        // args[0] selects the reward table. With 1, rarity 0 gives treasure 4003 and anything else
        // 4004. With 2, rarity 0 gives 4005, 1 gives 4006, and any other rarity 4007. Any other
        // args[0] grants nothing, but the event still moves on to 1531.
        if (args[0] == 1)
        {
            if (dataShipUnit.Rare == 0)
            {
                Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(4003, ItemType.Treasure));
            }
            else
            {
                Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(4004, ItemType.Treasure));
            }
        }
        else if (args[0] == 2)
        {
            if (dataShipUnit.Rare == 0)
            {
                Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(4005, ItemType.Treasure));
            }
            else if (dataShipUnit.Rare == 1)
            {
                Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(4006, ItemType.Treasure));
            }
            else
            {
                Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(4007, ItemType.Treasure));
            }
        }
        EncounterEvent.Event(1531);
    }
}

public class OC_RemoveUnits : OptionContent
{
    public override bool Check()
    {
        
        // Offered only when the player owns at least args[0] units, matching the count the panel
        // asks for.
        if (GetUnitNum()<args[0])
        {
            return false;
        }

        return true;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(null,SelectOver,ToEventOver,ToEventCancel,option.des, args[0], true);
        });
    }

    /// <summary>
    /// Removes every selected unit in the order the panel returns them.
    /// </summary>
    void SelectOver(List<UnitData> unitDatas)
    {

        foreach (var unitData in unitDatas)
        {
            UnitData.RemovePlayerUnit(unitData);
        }
    }
}
public class OC_RemoveUnitsByRare : OptionContent
{
    public override bool Check()
    {
        // Counts owned units of rarity args[0] and requires at least args[1] of them.
        var unitNum = GetUnitNumByRare(args[0]);
        if ( unitNum< args[1])
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(OnSelect, SelectOver, ToEventOver, ToEventCancel, option.des, args[1],true);
        });
    }

    /// <summary>
    /// Panel filter: returns the unit only when its rarity equals args[0], and null otherwise.
    /// </summary>
    UnitData OnSelect(UnitData unitData)
    {
        if (unitData.GetData().Rare != args[0])
        {
            return null;
        }
        return unitData;
    }

    void SelectOver(List<UnitData> unitDatas)
    {

        foreach (var unitData in unitDatas)
        {
            UnitData.RemovePlayerUnit(unitData);
        }
    }
}

public class OC_RemoveUnitSignRare : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(null,Remove,ToEventOver,ToEventCancel,option.des, 1,true);
        });
    }

    /// <summary>
    /// Stops at the first null entry. For each removed unit, its rarity is stored under
    /// option.jumpID, so with several units the last one's rarity remains.
    /// OC_RandomTreasureBySignRare reads such a value by eventID and maps 0 to 2 onto the three
    /// rarity limits.
    /// </summary>
    void Remove(List<UnitData> unitDatas)
    {
        foreach (var unit in unitDatas)
        {
            if (unit==null)
            {
                return;
            }
            UnitData.RemovePlayerUnit(unit);
            SetDicValue(option.jumpID,unit.GetData().Rare);
        }
        
    }
}
