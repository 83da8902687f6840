/*
 * Draws random ship units, treasures and talents from the pools held by the wanted process,
 * weighting first by rarity tier and then by each item's own weight. Public entry points turn a
 * rarity limit, unit limit and upgrade mode into three tier weights, a type tag and an upgrade
 * chance through GetRareInfo, then call a RandomData...ByRare method. That method filters the
 * pool, zeroes the weight of any tier with no candidates, and hands the weights to
 * GetDataByRareList or GetDatasByRareList. Those pick a tier by a uniform roll and leave the pick
 * within the tier to GetDataShipUnitByRare or GetDataTreasureByRare. The three static tier-weight
 * holders are shared by every draw and reset at its start; most draws pass them to the
 * randomTypesRares event before reading them back. Talents follow a separate path that filters by
 * ownership and ban lists and retries, up to a cap, until no two picks ban each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Utils;

public static class RandomTypes
{
    /// <summary>
    /// Tier-0 weight for the current draw. It is reset to 0 at the start of each
    /// RandomData...ByRare call and set to the caller's tier weight only if the filtered pool has
    /// an item of that tier. It is read back after the randomTypesRares event fires, so whatever it
    /// holds then decides the draw.
    /// </summary>
    static DynamicValue<int> rare_0_Value = new DynamicValue<int>();
    /// <summary>
    /// Same role as rare_0_Value, for tier 1.
    /// </summary>
    static DynamicValue<int> rare_1_Value = new DynamicValue<int>();
    /// <summary>
    /// Same role as rare_0_Value, for tier 2.
    /// </summary>
    static DynamicValue<int> rare_2_Value = new DynamicValue<int>();


    /// <summary>
    ///  按阶段获取概率
    /// </summary>
    /// <param name="rare1"></param>
    /// <param name="rare2"></param>
    /// <param name="rare3"></param>
    public static void GetRareByPhase(ref int rare1, ref int rare2, ref int rare3)
    {
        // The result is used as a phase index: 1, 2 and 3 pick the rows below, and any other value
        // falls to the default row. Each row sums to 100, so the outputs read as percentages
        // before empty tiers are zeroed; e.g. index 2 gives tiers 0/1/2 chances of 40%, 53% and
        // 7%.
        int index = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentNumOrderByTotalDivideByNum(4);
        Debug.Log("rare index : " + index);
        switch (index)
        {
            case 3:
                rare1 = 28;
                rare2 = 60;
                rare3 = 12;
                return;
            case 2:
                rare1 = 40;
                rare2 = 53;
                rare3 = 7;
                return;
            case 1:
                rare1 = 57;
                rare2 = 40;
                rare3 = 3;
                return;
            // The default row gives tier 2 no chance at all.
            default:
                rare1 = 80;
                rare2 = 20;
                rare3 = 0;
                return;

        }
    }

    /// <summary>
    /// Chance that a drawn ship unit comes out at level 2. It uses the same phase index as
    /// GetRareByPhase: 0.1, 0.2 and 0.4 for indices 1 to 3, and 0 otherwise.
    /// </summary>
    private static void GetUpgradeRate(ref float upgradeRate)
    {
        int index = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentNumOrderByTotalDivideByNum(4);
        switch (index)
        {
            case 3:
                upgradeRate = 0.4f;
                return;
            case 2:
                upgradeRate = 0.2f;
                return;
            case 1:
                upgradeRate = 0.1f;
                return;
            default:
                upgradeRate = 0f;
                return;

        }
    }



    /// <summary>
    /// Treasure variant of the weight setup. Null replaces all three weights with the phase table,
    /// while each OnlyRare case zeroes the other two tiers and keeps the weight the caller passed
    /// in (100 from every caller here), so only that tier can be drawn. Any other limit leaves the
    /// inputs untouched.
    /// </summary>
    private static void GetRareInfo(ref int rare1, ref int rare2, ref int rare3, RandomRareLimit randomRareLimit = RandomRareLimit.Null)
    {
        switch (randomRareLimit)
        {
            case RandomRareLimit.Null:
                GetRareByPhase(ref rare1, ref rare2, ref rare3);
                break;
            case RandomRareLimit.OnlyRare_1:
                rare2 = 0;
                rare3 = 0;
                break;
            case RandomRareLimit.OnlyRare_2:
                rare1 = 0;
                rare3 = 0;
                break;
            case RandomRareLimit.OnlyRare_3:
                rare1 = 0;
                rare2 = 0;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ship-unit variant: sets the tier weights as the treasure variant does, narrows shipUnitTag
    /// to Cannon or Support when asked, and picks the upgrade chance from upgraded.
    /// </summary>
    private static void GetRareInfo(ref int rare1, ref int rare2, ref int rare3, ref float upgradeRate, ref ShipUnitTag shipUnitTag, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0)
    {
        switch (randomRareLimit)
        {
            case RandomRareLimit.Null:
                GetRareByPhase(ref rare1, ref rare2, ref rare3);
                break;
            case RandomRareLimit.OnlyRare_1:
                rare2 = 0;
                rare3 = 0;
                break;
            case RandomRareLimit.OnlyRare_2:
                rare1 = 0;
                rare3 = 0;
                break;
            case RandomRareLimit.OnlyRare_3:
                rare1 = 0;
                rare2 = 0;
                break;
            default:
                break;
        }
        // shipUnitTag keeps the caller's value (NoLimit in every caller here) for
        // RandomUnitLimit.Null and for any limit not listed.
        switch (randomUnitLimit)
        {
            case RandomUnitLimit.Cannon:
                shipUnitTag = ShipUnitTag.Cannon;
                break;
            case RandomUnitLimit.Support:
                shipUnitTag = ShipUnitTag.Support;
                break;
            case RandomUnitLimit.Null:
                break;
        }
        // upgraded 0 uses the phase rate, 1 sets the chance to 1, and 2 sets it to 0. Other values
        // keep what the caller passed in, which is 0 in every caller in this class.
        if (upgraded == 0)
        {
            GetUpgradeRate(ref upgradeRate);
        }
        else if (upgraded == 1)
        {
            upgradeRate = 1;
        }
        else if (upgraded == 2)
        {
            upgradeRate = 0;
        }
    }

    /// <summary>
    /// Draws num ship units, alternating tiers. Odd steps (1, 3, ...) draw tier 2 with no upgrade
    /// chance, and even steps draw tier 1 with upgrade chance 1; e.g. num 3 yields tier 2, tier 1,
    /// tier 2. Each unit drawn is added to the exception list so later steps skip its ID.
    /// </summary>
    public static List<UnitData> RandomByShipUnitsRare2PlusAndRare3(int num, List<int> except = null)
    {
        List<UnitData> unitDatas = new List<UnitData>();
        // Copied so that appending drawn IDs leaves the caller's except list unchanged.
        List<int> exception = new List<int>();
        if (except != null) foreach (var ex in except)
            {
                exception.Add(ex);
            }
        for (int i = 1; i <= num; i++)
        {
            if (i % 2 == 0)
            {
                UnitData unitData = RandomDataShipUnitByRare(
                         0, 100, 0, 1, ShipUnitTag.NoLimit, exception);

                // The fallback draw uses phase weights and the default filter, and it is not given
                // the exception list.
                if (unitData == null) unitData = RandomByShipUnitByRandomType();

                // If both draws return null the step adds nothing, so the result can hold fewer
                // than num units.
                if (unitData != null)
                {
                    unitDatas.Add(unitData);
                    exception.Add(unitData.id);
                }
            }
            else
            {
                UnitData unitData = RandomDataShipUnitByRare(
                         0, 0, 100, 0, ShipUnitTag.NoLimit, exception);

                if (unitData == null) unitData = RandomByShipUnitByRandomType();

                if (unitData != null)
                {
                    unitDatas.Add(unitData);
                    exception.Add(unitData.id);
                }
            }

        }
        return unitDatas;
    }

    public static List<UnitData> RandomByShipUnitsByRandomType(int num, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null)
    {
        // Starting each tier at 100 matters only for the OnlyRare limits and unlisted limits,
        // which keep these values; the Null limit overwrites all three.
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        float upgradeRate = 0;
        ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);
        return RandomDataShipUnitsByRare(num, rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, except);

    }


    /// <summary>
    /// Single ship-unit draw restricted to units whose Genera contains genera. This filter replaces
    /// CheckShipUnitDefault, so units with a non-zero GainType are not excluded here.
    /// </summary>
    public static UnitData RandomByShipUnitByRandomTypeByGenera(int genera, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null)
    {
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        float upgradeRate = 0;
        ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);
        return RandomDataShipUnitByRare(rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, except, p =>
        {
            if (p.Genera.Contains(genera)) return true;
            return false;
        });
    }

    /// <summary>
    /// Single ship-unit draw that compares each unit's EquiptLimit with EquiptLimit under
    /// compareTag; e.g. GreaterEqual with 2 keeps units whose limit is 2 or more. A compareTag
    /// outside the listed cases rejects every unit. As with the genera variant, the GainType filter
    /// is not applied.
    /// </summary>
    public static UnitData RandomByShipUnitByRandomTypeByEquiptLimit(int EquiptLimit, CompareTag compareTag, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null)
    {
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        float upgradeRate = 0;
        ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);
        return RandomDataShipUnitByRare(rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, except, p =>
            {
                switch (compareTag)
                {
                    case CompareTag.Equal:
                        if (p.EquiptLimit == EquiptLimit) return true;
                        break;
                    case CompareTag.Greater:
                        if (p.EquiptLimit > EquiptLimit) return true;
                        break;
                    case CompareTag.Less:
                        if (p.EquiptLimit < EquiptLimit) return true;
                        break;
                    case CompareTag.GreaterEqual:
                        if (p.EquiptLimit >= EquiptLimit) return true;
                        break;
                    case CompareTag.LessEqual:
                        if (p.EquiptLimit <= EquiptLimit) return true;
                        break;
                    case CompareTag.NotEqual:
                        if (p.EquiptLimit != EquiptLimit) return true;
                        break;
                }
                return false;
            });
    }

    /// <summary>
    /// Single draw with the default GainType filter. With all parameters defaulted it uses phase
    /// weights, the phase upgrade chance and no type limit.
    /// </summary>
    public static UnitData RandomByShipUnitByRandomType(RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null)
    {
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        float upgradeRate = 0;
        ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);
        return RandomDataShipUnitByRare(rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, except);

    }
    /// <summary>
    /// func 返回true是通过,返回false为筛出
    /// </summary>
    /// <param name="randomRareLimit"></param>
    /// <param name="randomUnitLimit"></param>
    /// <param name="upgraded"></param>
    /// <param name="except"></param>
    /// <returns></returns>
    public static UnitData RandomByShipUnitByRandomTypeFunc(RandomRareLimit randomRareLimit, RandomUnitLimit randomUnitLimit, int upgraded, List<int> except = null, Func<DataShipUnit, bool> func = null)
    {
        // A null func falls back to CheckShipUnitDefault inside RandomDataShipUnitByRare; a
        // supplied func replaces that check rather than adding to it.
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        float upgradeRate = 0;
        ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);
        return RandomDataShipUnitByRare(rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, except, func);

    }

    /// <summary>
    /// Same pipeline as RandomByShipUnitsByRandomType: draws up to num ship units with distinct
    /// IDs.
    /// </summary>
    public static List<UnitData> RandomByChoicesByRandomType(int num, RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null)
    {
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        float upgradeRate = 0;
        ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);
        return RandomDataShipUnitsByRare(num, rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, except);

    }

    /// <summary>
    /// 不会有触发事件包括图片
    /// </summary>
    /// <param name="randomRareLimit"></param>
    /// <param name="randomUnitLimit"></param>
    /// <param name="upgraded"></param>
    /// <param name="except"></param>
    /// <returns></returns>
    public static UnitData RandomByShipUnitByRandomTypeWithOutEventTrigger(RandomRareLimit randomRareLimit = RandomRareLimit.Null, RandomUnitLimit randomUnitLimit = RandomUnitLimit.Null, int upgraded = 0, List<int> except = null)
    {
        // Uses RandomDataShipUnitByRareWithOutEventTrigger, so the tier weights are not passed to
        // randomTypesRares before the draw.
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        float upgradeRate = 0;
        ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, ref upgradeRate, ref shipUnitTag, randomRareLimit, randomUnitLimit, upgraded);
        return RandomDataShipUnitByRareWithOutEventTrigger(rare_0, rare_1, rare_2, upgradeRate, shipUnitTag, except);
    }

    public static UnitData RandomDataShipUnitByRare(int rare_0, int rare_1, int rare_2, float upgradeRate = 0, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null)
    {
        if (check == null) check = CheckShipUnitDefault;
        List<DataShipUnit> dataUnitPool = new List<DataShipUnit>();
        foreach (var unitData in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            // Type is cast to a ShipUnitTag flag, and a unit is kept only if shipUnitTag includes
            // that flag. A unit already in the list (by Equals) is skipped.
            if (shipUnitTag.HasFlag((ShipUnitTag)unitData.Type) && !dataUnitPool.Contains(unitData))
            {
                if (check == null || (check != null && check.Invoke(unitData)))
                    dataUnitPool.Add(unitData);
            }
        }
        // Resetting the shared holders keeps weights from an earlier draw out of this one.
        rare_0_Value.Value = 0;
        rare_1_Value.Value = 0;
        rare_2_Value.Value = 0;
        // A tier gets the caller's weight only if the pool holds at least one unit of that tier,
        // so the roll can't land on an empty tier. E.g. weights 40/53/7 over a pool with no tier-2
        // unit become 40/53/0, and the roll runs over 93. The scan stops once all three are set; a
        // tier given weight 0 stays 0 and just keeps the scan going.
        foreach (var data in dataUnitPool)
        {
            if (rare_0_Value.Value == 0 && data.Rare == 0)
            {
                rare_0_Value.Value = rare_0;
            }
            else if (rare_1_Value.Value == 0 && data.Rare == 1)
            {
                rare_1_Value.Value = rare_1;
            }
            else if (rare_2_Value.Value == 0 && data.Rare == 2)
            {
                rare_2_Value.Value = rare_2;
            }
            if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
                break;
        }
        // Listeners receive the three holder objects. The draw below reads their Value afterward,
        // so the values held after the event are the ones used.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.randomTypesRares, rare_0_Value, rare_1_Value, rare_2_Value);

        // Units in excepts are removed only inside the tier pick, so a tier whose units are all
        // excepted still carries weight here.
        DataShipUnit unit = GetDataByRareList(dataUnitPool, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, excepts, GetDataShipUnitByRare);


        if (unit != null)
        {
            // Upgrade roll: with a chance of 0.2, a roll below 0.2 gives level 2 and anything else
            // gives level 1.
            if (UtilsClass.RandomRange(0, 1f) < upgradeRate)
                return new UnitData(unit.ID, 2);
            return new UnitData(unit.ID, 1);
        }
        return null;

    }

    /// <summary>
    /// Same as RandomDataShipUnitByRare except that randomTypesRares is not raised. It still resets
    /// and overwrites the shared tier-weight fields.
    /// </summary>
    public static UnitData RandomDataShipUnitByRareWithOutEventTrigger(int rare_0, int rare_1, int rare_2, float upgradeRate = 0, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null)
    {
        if (check == null) check = CheckShipUnitDefault;
        List<DataShipUnit> dataUnitPool = new List<DataShipUnit>();
        foreach (var unitData in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            if (shipUnitTag.HasFlag((ShipUnitTag)unitData.Type) && !dataUnitPool.Contains(unitData))
            {
                if (check == null || (check != null && check.Invoke(unitData)))
                    dataUnitPool.Add(unitData);
            }
        }
        rare_0_Value.Value = 0;
        rare_1_Value.Value = 0;
        rare_2_Value.Value = 0;
        foreach (var data in dataUnitPool)
        {
            if (rare_0_Value.Value == 0 && data.Rare == 0)
            {
                rare_0_Value.Value = rare_0;
            }
            else if (rare_1_Value.Value == 0 && data.Rare == 1)
            {
                rare_1_Value.Value = rare_1;
            }
            else if (rare_2_Value.Value == 0 && data.Rare == 2)
            {
                rare_2_Value.Value = rare_2;
            }
            if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
                break;
        }

        DataShipUnit unit = GetDataByRareList(dataUnitPool, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, excepts, GetDataShipUnitByRare);

        if (unit != null)
        {
            if (UtilsClass.RandomRange(0, 1f) < upgradeRate)
                return new UnitData(unit.ID, 2);
            return new UnitData(unit.ID, 1);
        }
        return null;

    }



    /// <summary>
    /// Draws up to num ship units with no repeated ID, each with its own upgrade roll. A negative
    /// num is treated as 0 and yields an empty list.
    /// </summary>
    public static List<UnitData> RandomDataShipUnitsByRare(int num, int rare_0, int rare_1, int rare_2, float upgradeRate, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit, List<int> excepts = null, Func<DataShipUnit, bool> check = null)
    {
        if (num < 0) num = 0;
        if (check == null) check = CheckShipUnitDefault;
        // Keyed by ID, so two pool entries with the same ID count once.
        Dictionary<int, DataShipUnit> dataUnitPool = new Dictionary<int, DataShipUnit>();

        List<UnitData> unitDatas = new List<UnitData>();
        foreach (var unitData in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            if (shipUnitTag.HasFlag((ShipUnitTag)unitData.Type) && !dataUnitPool.ContainsKey(unitData.ID))
            {
                if (check == null || (check != null && check.Invoke(unitData)))
                    dataUnitPool.Add(unitData.ID, unitData);
            }
        }

        rare_0_Value.Value = 0;
        rare_1_Value.Value = 0;
        rare_2_Value.Value = 0;
        foreach (var data in dataUnitPool)
        {
            if (rare_0_Value.Value == 0 && data.Value.Rare == 0)
            {
                rare_0_Value.Value = rare_0;
            }
            else if (rare_1_Value.Value == 0 && data.Value.Rare == 1)
            {
                rare_1_Value.Value = rare_1;
            }
            else if (rare_2_Value.Value == 0 && data.Value.Rare == 2)
            {
                rare_2_Value.Value = rare_2;
            }
            if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
                break;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.randomTypesRares, rare_0_Value, rare_1_Value, rare_2_Value);
        // Values.ToList() gives GetDatasByRareList its own list to remove picks from, leaving the
        // dictionary intact. Tier weights are fixed before the loop, so once a tier's units are
        // all taken, a roll landing there yields nothing and the result is shorter than num.
        List<DataShipUnit> unit = GetDatasByRareList(dataUnitPool.Values.ToList(), num, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, excepts, GetDataShipUnitByRare);
        for (int i = 0; i < unit.Count; i++)
        {
            if (UtilsClass.RandomRange(0, 1f) < upgradeRate)
                unitDatas.Add(new UnitData(unit[i].ID, 2));
            else
                unitDatas.Add(new UnitData(unit[i].ID, 1));
        }
        return unitDatas;

    }




    /// <summary>
    /// Picks one unit of the given tier. Each unit is weighted 100 + WeightOffset (offset 30 gives
    /// 130, offset -50 gives 50), and CaculateWeight chooses from that table. IDs in except are
    /// left out. With except null the duplicate check is skipped, so the pool must not hold the
    /// same unit twice, or Dictionary.Add throws.
    /// </summary>
    public static DataShipUnit GetDataShipUnitByRare(List<DataShipUnit> pool, int rare, List<int> except = null)
    {
        Dictionary<DataShipUnit, int> dataDict = new Dictionary<DataShipUnit, int>();
        foreach (var data in pool)
        {
            if (data.Rare == rare)
            {
                if (except == null || (!except.Contains(data.ID) && !dataDict.ContainsKey(data)))
                    dataDict.Add(data, 100 + data.WeightOffset);

            }
        }
        return dataDict.CaculateWeight();

    }

    /// <summary>
    /// 获取特定种族的其他种族船舰
    /// </summary>
    /// <param name="pool"></param>
    /// <param name="shipUnitTag"></param>
    /// <param name="genera"></param>
    /// <param name="except"></param>
    /// <returns></returns>
    public static DataShipUnit GetDataShipUnitByTagByNotGenera(List<DataShipUnit> pool, ShipUnitTag shipUnitTag, int genera, List<int> except = null)
    {
        // Weights every unit outside genera whose type matches shipUnitTag, ignoring rarity and
        // GainType. It skips IDs in except and repeated entries.
        Dictionary<DataShipUnit, int> dataDict = new Dictionary<DataShipUnit, int>();
        foreach (var data in pool)
        {
            if (!data.Genera.Contains(genera) && shipUnitTag.HasFlag((ShipUnitTag)data.Type))
            {
                if ((except == null || !except.Contains(data.ID)) && !dataDict.ContainsKey(data))
                    dataDict.Add(data, 100 + data.WeightOffset);

            }

        }
        return dataDict.CaculateWeight();

    }

    /// <summary>
    /// Single treasure draw using phase or OnlyRare tier weights and the default GainType filter.
    /// </summary>
    public static DataTreasure RandomByTreasureByRandomType(RandomRareLimit randomRareLimit = RandomRareLimit.Null, List<int> except = null)
    {
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, randomRareLimit);
        return RandomDataTreasureByRare(rare_0, rare_1, rare_2, except);

    }

    /// <summary>
    /// As above, but filtered to treasures whose Genera contains genera; this filter replaces
    /// CheckTreasureDefault.
    /// </summary>
    public static DataTreasure RandomByTreasureByRandomTypeByGenera(int genera, RandomRareLimit randomRareLimit = RandomRareLimit.Null, List<int> except = null)
    {
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, randomRareLimit);
        return RandomDataTreasureByRare(rare_0, rare_1, rare_2, except, p =>
        {
            if (p.Genera.Contains(genera)) return true;
            return false;
        });

    }


    /// <summary>
    /// Draws up to num treasures through RandomDataTreasuresByRare.
    /// </summary>
    public static List<DataTreasure> RandomByTreasureChoicesByRandomType(int num, RandomRareLimit randomRareLimit = RandomRareLimit.Null, List<int> except = null)
    {
        int rare_0 = 100;
        int rare_1 = 100;
        int rare_2 = 100;
        GetRareInfo(ref rare_0, ref rare_1, ref rare_2, randomRareLimit);
        return RandomDataTreasuresByRare(num, rare_0, rare_1, rare_2, except);

    }

    /// <summary>
    /// Default ship-unit filter: only GainType 0 passes.
    /// </summary>
    public static bool CheckShipUnitDefault(DataShipUnit dataShipUnit)
    {
        if (dataShipUnit.GainType == 0) return true;
        return false;
    }

    /// <summary>
    /// Default treasure filter: only GainType 0 passes.
    /// </summary>
    public static bool CheckTreasureDefault(DataTreasure dataTreasure)
    {
        if (dataTreasure.GainType == 0) return true;
        return false;

    }
    /// <summary>
    /// Treasure counterpart of RandomDataShipUnitByRare, with no type tag and no upgrade roll. It
    /// returns the DataTreasure itself, or null when every tier weight ends up 0.
    /// </summary>
    public static DataTreasure RandomDataTreasureByRare(int rare_0, int rare_1, int rare_2, List<int> except = null, Func<DataTreasure, bool> check = null)
    {

        if (check == null) check = CheckTreasureDefault;
        List<DataTreasure> dataTreasurePool = new List<DataTreasure>();
        foreach (var treasureData in Singleton<WantedManager>.Instance().wantedProcess.treasurePool)
        {

            if (!dataTreasurePool.Contains(treasureData))
            {
                if (check == null || (check != null && check.Invoke(treasureData)))
                    dataTreasurePool.Add(treasureData);
            }
        }
        rare_0_Value.Value = 0;
        rare_1_Value.Value = 0;
        rare_2_Value.Value = 0;
        foreach (var data in dataTreasurePool)
        {
            if (rare_0_Value.Value == 0 && data.Rare == 0)
            {
                rare_0_Value.Value = rare_0;
            }
            else if (rare_1_Value.Value == 0 && data.Rare == 1)
            {
                rare_1_Value.Value = rare_1;
            }
            else if (rare_2_Value.Value == 0 && data.Rare == 2)
            {
                rare_2_Value.Value = rare_2;
            }
            if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
                break;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.randomTypesRares, rare_0_Value, rare_1_Value, rare_2_Value);
        // IDs in except are filtered only inside GetDataTreasureByRare, after the tier is chosen.
        return GetDataByRareList(dataTreasurePool, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, except, GetDataTreasureByRare);

    }


    /// <summary>
    /// Counts treasures with GainType 0 whose Rare is any of the given values; e.g. (1, 2) counts
    /// tiers 1 and 2. Calling it with no arguments gives 0.
    /// </summary>
    public static int GetGainTypeNormalDataTreasureCountByRare(params int[] rare)
    {
        int count = 0;
        foreach (var data in Singleton<WantedManager>.Instance().wantedProcess.treasurePool)
        {
            if (rare.Contains(data.Rare) && data.GainType == 0)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Counts ship units with GainType 0 whose Genera contains genera.
    /// </summary>
    public static int GetGainTypeNormalDataShipUnitCountByGenera(int genera)
    {
        int count = 0;
        foreach (var data in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            if (data.Genera.Contains(genera) && data.GainType == 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 允许随机出相同道具
    /// </summary>
    /// <param name="num"></param>
    /// <param name="rare_0"></param>
    /// <param name="rare_1"></param>
    /// <param name="rare_2"></param>
    /// <param name="except"></param>
    /// <param name="check"></param>
    /// <returns></returns>
    public static List<DataTreasure> RandomDataTreasuresByRare(int num, int rare_0, int rare_1, int rare_2, List<int> except = null, Func<DataTreasure, bool> check = null)
    {
        // This pool is built without a duplicate check. GetDataTreasureByRare adds entries with
        // Dictionary.Add, so treasurePool must not hold an equal entry twice.
        if (check == null) check = CheckTreasureDefault;
        List<DataTreasure> dataTreasurePool = new List<DataTreasure>();
        foreach (var treasureData in Singleton<WantedManager>.Instance().wantedProcess.treasurePool)
        {
            if (check == null || (check != null && check.Invoke(treasureData)))
                dataTreasurePool.Add(treasureData);

        }

        rare_0_Value.Value = 0;
        rare_1_Value.Value = 0;
        rare_2_Value.Value = 0;
        foreach (var data in dataTreasurePool)
        {
            if (rare_0_Value.Value == 0 && data.Rare == 0)
            {
                rare_0_Value.Value = rare_0;
            }
            else if (rare_1_Value.Value == 0 && data.Rare == 1)
            {
                rare_1_Value.Value = rare_1;
            }
            else if (rare_2_Value.Value == 0 && data.Rare == 2)
            {
                rare_2_Value.Value = rare_2;
            }
            if (rare_0_Value.Value != 0 && rare_1_Value.Value != 0 && rare_2_Value.Value != 0)
                break;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.randomTypesRares, rare_0_Value, rare_1_Value, rare_2_Value);
        // GetDatasByRareList removes each pick from the local dataTreasurePool, so the same entry
        // is not picked twice in one call.
        return GetDatasByRareList(dataTreasurePool, num, rare_0_Value.Value, rare_1_Value.Value, rare_2_Value.Value, except, GetDataTreasureByRare);

    }

    /// <summary>
    /// Tier pick for treasures: each is weighted 100 + WeightOffset and IDs in except are skipped.
    /// Unlike the ship-unit version, there is no duplicate check even when except is given.
    /// </summary>
    public static DataTreasure GetDataTreasureByRare(List<DataTreasure> pool, int rare, List<int> except = null)
    {
        Dictionary<DataTreasure, int> dataDict = new Dictionary<DataTreasure, int>();
        foreach (var data in pool)
        {
            if (data.Rare == rare)
            {
                if (except == null || !except.Contains(data.ID))
                    dataDict.Add(data, 100 + data.WeightOffset);
            }
        }
        return dataDict.CaculateWeight();

    }


    /// <summary>
    /// Chooses a tier by a uniform roll over the summed weights, then asks func for an item of that
    /// tier. Example: weights 40/53/7 sum to 100; a roll of 35 picks tier 0, 70 picks tier 1 (not
    /// above 93), and 95 picks tier 2. A zero total returns default(T) without rolling.
    /// </summary>
    public static T GetDataByRareList<T>(List<T> pool, int rare_0, int rare_1, int rare_2, List<int> except, Func<List<T>, int, List<int>, T> func)
    {
        T t = default(T);
        int weight = rare_0 + rare_1 + rare_2;
        if (weight == 0)
            return t;
        var rand = UtilsClass.RandomRange(0, weight * 1.0f);

        if (rand <= rare_0)
        {
            t = func(pool, 0, except);
        }
        else
        {
            if (rand <= rare_0 + rare_1)
            {
                t = func(pool, 1, except);

            }
            else
            {
                t = func(pool, 2, except);
            }

        }
        // A null from func is logged with the weights and the roll, then returned as is.
        if (t == null)
        {
            Debug.LogError("null Item " + rare_0 + "  " + rare_1 + "  " + rare_2 + ", rand: " + rand);
        }

        return t;
    }
    /// <summary>
    /// 表示按概率随机出的物品不重复,原始数据将抹去已经被随机出来的结果
    /// </summary>
    /// <param name="input"></param>
    /// <param name="num"></param>
    /// <param name="rare_0"></param>
    /// <param name="rare_1"></param>
    /// <param name="rare_2"></param>
    /// <param name="except"></param>
    /// <param name="func"></param>
    /// <returns></returns>
    private static List<T> GetDatasByRareList<T>(List<T> input, int num, int rare_0, int rare_1, int rare_2, List<int> except, Func<List<T>, int, List<int>, T> func)
    {
        // Repeats the GetDataByRareList roll num times with fixed tier weights, removing each pick
        // from input so it can't be chosen again. Because input is modified, callers pass a list
        // they own. A failed pick is logged and skipped, which shrinks the result instead of
        // retrying.
        List<T> result = new List<T>();
        int weight = rare_0 + rare_1 + rare_2;
        if (weight == 0)
            return result;

        for (int i = 0; i < num; i++)
        {
            var rand = UtilsClass.RandomRange(0, weight * 1.0f);
            T t = default(T);
            if (rand <= rare_0)
            {
                t = func(input, 0, except);
            }
            else
            {
                if (rand <= rare_0 + rare_1)
                {
                    t = func(input, 1, except);

                }
                else
                {
                    t = func(input, 2, except);
                }

            }
            if (t != null)
            {
                result.Add(t);
                input.Remove(t);
            }
            else
            {
                Debug.LogError("null Item , rand: " + rand);
            }

        }
        return result;

    }




    /// <summary>
    /// 0.常规随机 1.本局固有 2.老兵 3.本局额外
    /// 注：含有的颜色代表内容随机类型
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static List<DataTalent> RandomRandomTalent(int num, List<int> except = null)
    {
        // Draws num talents of Type 1.
        return RandomTalent(num, 1, except);

    }
    public static List<DataTalent> RandomPilotTalent(int num, List<int> except = null)
    {
        // Draws num talents of Type 2.
        return RandomTalent(num, 2, except);
    }



    /// <summary>
    /// 0.常规随机 1.本局固有 2.老兵 3.本局额外
    /// 注：含有的颜色代表内容随机类型
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    static List<DataTalent> RandomTalent(int num, int type, List<int> except = null)
    {
        // Builds a weighted table of talents of the given Type that are not in except, not already
        // owned and not banned against any owned talent. It then draws num of them, retrying until
        // no two picks ban each other.
        List<DataTalent> result = new List<DataTalent>();
        // The talent pool is initialised here, before talentPool is read below.
        Singleton<WantedManager>.Instance().wantedProcess.InitTalentPool();
        PlayerPilotData playerPilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
        List<DataTalent> allTalent = new List<DataTalent>();

        //获取玩家拥有的天赋
        if (except != null)
        {
            foreach (var k in except)
            {
                DataTalent data = Tool.Database.DataTalentManager.Instance().GetDataByID(k);
                if (data != null)
                {
                    allTalent.Add(data);
                }
            }
        }
        // Adds the current pilot's talents; entries with no dataTalent are skipped.
        foreach (var item in playerPilotData.talentSkills)
        {
            if (item.dataTalent != null)
                allTalent.Add(item.dataTalent);
        }
        Dictionary<DataTalent, int> dataDict = new Dictionary<DataTalent, int>();
        foreach (var data in Singleton<WantedManager>.Instance().wantedProcess.talentPool)
        {
            if (except == null || !except.Contains(data.ID))
            {
                if (data.Type == type)
                {
                    bool pass = true;
                    foreach (var owned in allTalent)
                    {
                        // A ban in either direction excludes the candidate: owned A listing B, or
                        // B listing A.
                        if (owned.ID == data.ID || owned.TalentBanList.Contains(data.ID) || data.TalentBanList.Contains(owned.ID))
                        {
                            pass = false;
                        }
                    }
                    if (pass)
                        dataDict.Add(data, 100 + data.WeightOffset);
                }
            }

        }
        bool isOk = true;
        int checkWhileCount = 0;
        do
        {
            isOk = true;
            // CaculateWeight fills result from dataDict. After a conflict it is called again with
            // the pruned result and the pruned dataDict.
            dataDict.CaculateWeight(result, num);
            for (int i = 0; i < result.Count; i++)
            {
                for (int j = i + 1; j < result.Count; j++)
                {
                    // On the first pair that bans each other, the later talent is dropped from
                    // both result and dataDict, and the pass starts over.
                    if (result[i].TalentBanList.Contains(result[j].ID) || result[j].TalentBanList.Contains(result[i].ID))
                    {
                        dataDict.Remove(result[j]);
                        result.Remove(result[j]);
                        isOk = false;
                        break;
                    }
                }
                if (!isOk)
                    break;

            }
            checkWhileCount++;
        }
        while (checkWhileCount < 5000 && !isOk);

        return result;
    }
}
