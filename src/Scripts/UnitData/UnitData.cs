/*
 * Models one ship unit: its id, its level, the ordered list of slot refits applied to it, and a
 * copy of its level's Args. Level changes go through the private lv setter, which looks up the
 * matching DataShipUnit row and refreshes args from it; GetData caches that row. GetSlotsRares and
 * CheckSlotRefit replay the refit list over the row's PowerSlot rarities to get or validate the
 * final slots. The static helpers search the current ship's equipped cells first and the
 * ItemManager inventory second, and act on the first match. Changes made through them are pushed
 * back by re-equipping the cell or by raising inventory events.
 */
using Lean.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Utils;
[Serializable]
public class UnitData : ICloneable
{
    /// <summary>
    /// Unit id, used with the level to find the DataShipUnit row among all rows for this id.
    /// </summary>
    public int id;
    /// <summary>
    /// Backing level. It is written only through the lv setter, so the cached row and args follow
    /// each change.
    /// </summary>
    private int _lv;
    [LitJson.Extensions.JsonIgnore]
    private DataShipUnit dataShipUnit;

    public int lv 
    {
        get
        {
            return _lv;
        }
        // Each assignment replaces the cached row. When no row exists for the new level, the cache
        // becomes null and args keep their old values. Example: level 2 with Args [5,8] gives args
        // [5,8].
        private set 
        {
            _lv = value;
            dataShipUnit = UnitData.GetDataShipUnit(id, _lv);
            if (dataShipUnit != null)
            {
                args.Clear();

                foreach (var item in dataShipUnit.Args) 
                {
                    args.Add(item);
                }
            }
        } 
    }
    /// <summary>
    /// Refits in the order they were applied. Slot results depend on this order because each entry
    /// is replayed in sequence, and Clone shares this list with the copy.
    /// </summary>
    public List<SlotRefitType> slotRefitTypes = new List<SlotRefitType>();
    /// <summary>
    /// Copy of the current level's Args, rebuilt whenever the level is set. Clone gives each copy
    /// its own list.
    /// </summary>
    public List<int> args = new List<int>();
    //read only by Skill_StablePower.OnLoadPowerAfter(Preview): nothing dispatches ILoadPowerAfter
    [LitJson.Extensions.JsonIgnore]
    public dynamic battleData, previewData;

    public UnitData() { }
    /// <summary>
    /// Passes through the lv setter, so the row and args are looked up at once. The level defaults
    /// to 1.
    /// </summary>
    public UnitData(int id, int lv = 1)
    {
        this.id = id;
        this.lv = lv;
    }
    /// <summary>
    /// The lv setter looks up a row and fills args from it. The given row then replaces that cached
    /// lookup.
    /// </summary>
    public UnitData(DataShipUnit data)
    {
        id = data.ID;
        lv = data.Lv;
        dataShipUnit = data;
    }

    public object Clone()
    {
        return Clone(this);
    }

    /// <summary>
    /// MemberwiseClone copies references, so the copy shares slotRefitTypes, the cached row and
    /// battle/preview data with the original. Only args is given a new list.
    /// </summary>
    public static UnitData Clone(UnitData unitData)
    {
        UnitData c = (UnitData)unitData.MemberwiseClone();
        c.args = new List<int>(unitData.args);
        return c;
    }

    /// <summary>
    /// Returns a copy one level higher, or null when the table has no next level. The original unit
    /// is left unchanged.
    /// </summary>
    public static UnitData CloneUp(UnitData unitData)
    {
        UnitData c = Clone(unitData);
        if (c.LvUp())
        {
            return c;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// Copies the shared refit list before appending, so a unit made by Clone does not add entries
    /// to the original's list.
    /// </summary>
    public void CloneSlotRefitsAndAdd(List<int> adds)
    {
        CopySlotRefitTypes();
        AddSlotRefitType(adds);
    }

    //重新拷贝一份SlotRefitTypes;
    void CopySlotRefitTypes()
    {
        List<SlotRefitType> temp = new List<SlotRefitType>();
        foreach (var item in this.slotRefitTypes)
        {
            temp.Add(item);
        }
        this.slotRefitTypes = temp;
    }

    /// <summary>
    /// Appends in place without copying the list first. A null list adds nothing.
    /// </summary>
    void AddSlotRefitType(List<SlotRefitType> adds)
    {
        if (adds == null) return;
        foreach (var item in adds)
        {
            this.slotRefitTypes.Add(item);
        }
    }

    /// <summary>
    /// Each int is cast straight to SlotRefitType, so the ints must be values of that enum.
    /// </summary>
    void AddSlotRefitType(List<int> adds)
    {
        if (adds == null) return;
        foreach (var item in adds)
        {
            this.slotRefitTypes.Add((SlotRefitType)item);

        }
    }

    /// <summary>
    /// 获得这个LV的数据
    /// </summary>
    /// <returns></returns>
    public DataShipUnit GetData()
    {
        if(dataShipUnit == null)
        {
            dataShipUnit = GetDataShipUnit(id, lv);
        }
        if (dataShipUnit == null)
            Debug.LogError(id);
        return dataShipUnit;
    }
    /// <summary>
    /// 获得Lv1的数据
    /// </summary>
    /// <returns></returns>
    public DataShipUnit GetDataLV1()
    {
        // Not cached: it looks the row up again on every call.
        return GetDataShipUnit(id, 1);
    }

    /// <summary>
    /// Sets the cache only. It changes neither lv nor args.
    /// </summary>
    public void SetData(DataShipUnit data)
    {
        dataShipUnit = data;
    }

    /// <summary>
    /// 获取真实的装备槽数量
    /// </summary>
    /// <returns></returns>
    public int GetEquiptLimit()
    {
        int limit = 0;
        foreach (var item in this.slotRefitTypes)
        {
            switch (item)
            {
                case SlotRefitType.AddEquiptLimit:
                    limit += 1;
                    break;
                case SlotRefitType.SubEquiptLimit:
                    limit -= 1;
                    break;
                default:
                    break;
            }

        }

        return GetData().EquiptLimit + limit;
    }


    /// <summary>
    /// Steps one level only when a row for lv+1 exists. The setter then refreshes the row and args.
    /// </summary>
    public bool LvUp()
    {
        if (CheckLvUpable())
        {
            lv++;
            return true;
        }
        return false;
    }

    public bool LvDown()
    {
        if (CheckLvDownable())
        {
            lv--;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Goes through the setter, so the level-1 row and its args are loaded.
    /// </summary>
    public void SetLV1()
    {
        lv = 1;
    }
    /// <summary>
    /// Clamps the level to the range of the id's rows, taking the first entry as the lowest level
    /// and the last as the highest. Example: rows for levels 1..3 turn 5 into 3 and 0 into 1.
    /// </summary>
    public void SetLV(int setLV)
    {
        List<DataShipUnit> list = DataShipUnitManager.Instance().GetDataListByID(this.id);
        if (list[list.Count - 1].Lv < setLV)
        {
            setLV = list[list.Count - 1].Lv;
        }
        else if(list[0].Lv > setLV)
        {
            setLV = list[0].Lv;
        }

        this.lv = setLV;
    }


    /// <summary>
    /// Scans every row of the id for one at exactly lv+1. Example: with rows 1,2,3, level 2 gives
    /// true and level 3 gives false.
    /// </summary>
    public bool CheckLvUpable()
    {
        List<DataShipUnit> list = DataShipUnitManager.Instance().GetDataListByID(id);

        foreach (var item in list)
        {
            if (item.Lv == lv + 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same scan for a row at exactly lv−1.
    /// </summary>
    public bool CheckLvDownable()
    {
        List<DataShipUnit> list = DataShipUnitManager.Instance().GetDataListByID(id);

        foreach (var item in list)
        {
            if (item.Lv == lv-1)
            {
                return true;
            }
        }
        return false;

    }
    public static bool CheckUpgradeable(UnitData unitData)
    {
        if (unitData.CheckLvUpable())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Validates the existing refits plus the new ones, given as enum ints, against the current
    /// row's PowerSlot rarities. A unit with no base slots always gives false.
    /// </summary>
    public static bool CheckSlotRefitable(UnitData unitData,List<int> adds)
    {
        if (unitData.GetData().PowerSlot.Length == 0)
        {
            return false;
        }

        List<int> rares;
        rares = new List<int>();

        // A fresh list is built here because CheckSlotRefit works on the rarity list it is given.
        for (int i = 0; i < unitData.GetData().PowerSlot.Length; i++)
        {
            rares.Add(unitData.GetData().PowerSlot[i]);
        }

        if (rares.Count == 0)
        {
            return false;
        }
        List<SlotRefitType> total;
        total = new List<SlotRefitType>();
        
        foreach (var item in unitData.slotRefitTypes)
        {
            total.Add(item);
        }

        foreach (var item in adds)
        {
            total.Add((SlotRefitType)item);
        }

        if (UnitData.CheckSlotRefit(unitData, rares, total))
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Like CheckSlotRefitable, but the caller supplies the full refit list, and the unit's own
    /// slotRefitTypes are not added to it.
    /// </summary>
    public static bool CheckSlotRefitChangeable(UnitData unitData,List<SlotRefitType> total)
    {
        if (unitData.GetData().PowerSlot.Length == 0)
        {
            return false;
        }
        List<int> rares;
        rares = new List<int>();

        for (int i = 0; i < unitData.GetData().PowerSlot.Length; i++)
        {
            rares.Add(unitData.GetData().PowerSlot[i]);
        }

        if (rares.Count == 0)
        {
            return false;
        }
        if (UnitData.CheckSlotRefit(unitData, rares, total))
        {
            return true;
        }


        return false;
    }


    /// <summary>
    /// Draws random refit options until one passes CheckSlotRefitChangeable or more than 10000
    /// draws have been made. It then appends the last drawn set to this unit's list in place.
    /// </summary>
    public static void UnitGetGoodRefits(UnitData unitData)
    {
        bool refit = false;
        List<SlotRefitType> adds = null;
        int timess = 0;
        do
        {
            List<int> indexList = new List<int>();
            // Candidates 0..7 map to the sets built in RandomRefits. Indices 8 and 9,
            // RemoveHighest and RemoveLowest, are offered only below.
            for (int i = 0; i < 8; i++)
            {
                indexList.Add(i);
            }

            DataShipUnit data = unitData.GetData();
            // Units whose Genera contains 1 lose the blue/purple add options. They gain the remove
            // options when they have more than one base slot.
            if (data.Genera.Contains(1))
            {
                indexList.Remove(0);
                indexList.Remove(1);

                if (data.PowerSlot.Length > 1)
                {
                    indexList.Add(8);
                    indexList.Add(9);
                }
            }

            // Type 2 units lose every option that includes AddPowerAdded. CheckSlotRefit rejects
            // that refit for any Type other than 1.
            if (data.Type == 2)
            {
                indexList.Remove(5);
                indexList.Remove(6);
                indexList.Remove(7);
            }

            // Units with more than five base slots lose the add options.
            if (data.PowerSlot.Length > 5) 
            {
                indexList.Remove(0);
                indexList.Remove(1);
            }

            // num is the total rarity above 1 across the current slots. Each DemoteHighest needs
            // one step, so it limits how many demotions are offered. Example: [3,2,1] gives 6−3=3,
            // which keeps the triple demote; [2,1] gives 1, which keeps only the single demote
            // options 2 and 6.
            int index = 0;
            int num = 0;
            List<int> forremove = UnitData.GetSlotsRares(unitData);

            foreach (var item in forremove)
            {
                num += item;
            }
            num -= forremove.Count;

            if (num < 3)
            {
                indexList.Remove(4);
            }
            if (num < 2)
            {
                indexList.Remove(3);
            }
            if (num < 1)
            {
                indexList.Remove(2);

                indexList.Remove(6);
            }

            // With no candidates left, the loop ends. adds is still null on the first pass, so
            // nothing is appended.
            if (indexList.Count == 0) break;

            index = UtilsClass.RandomRange(0, indexList.Count);

            // The random value is used as an index into indexList, so it must fall within
            // 0..Count−1.
            adds = RandomRefits(indexList[index]);
            refit = CheckSlotRefitChangeable(unitData, adds);
            timess++;
        } while (timess <= 10000 && !refit);

        unitData.AddSlotRefitType(adds);
    }

    /// <summary>
    /// Builds the refit set for one candidate index. An index outside 0..9 gives an empty list.
    /// </summary>
    private static List<SlotRefitType> RandomRefits(int index)
    {
        List<SlotRefitType> refits = new List<SlotRefitType>();
        if (index == 0)
        {
            refits.Add(SlotRefitType.AddBlue);
        }
        else if (index == 1)
        {
            refits.Add(SlotRefitType.AddPurple);
        }
        else if (index == 2)
        {
            refits.Add(SlotRefitType.DemoteHighest);
        }
        else if (index == 3)
        {
            refits.Add(SlotRefitType.DemoteHighest);
            refits.Add(SlotRefitType.DemoteHighest);
        }
        else if (index == 4)
        {
            refits.Add(SlotRefitType.DemoteHighest);
            refits.Add(SlotRefitType.DemoteHighest);
            refits.Add(SlotRefitType.DemoteHighest);
        }
        else if (index == 5)
        {
            refits.Add(SlotRefitType.AddPowerAdded);
        }
        else if (index == 6)
        {

            refits.Add(SlotRefitType.AddPowerAdded);
            refits.Add(SlotRefitType.DemoteHighest);
        }
        else if (index == 7)
        {
            refits.Add(SlotRefitType.AddPowerAdded);
            refits.Add(SlotRefitType.AddPowerAdded);
        }
        else if (index == 8)
        {
            refits.Add(SlotRefitType.RemoveHighest);
        }
        else if (index == 9)
        {
            refits.Add(SlotRefitType.RemoveLowest);
        }
        return refits;
    }






    /// <summary>
    /// Replays refits in order over the rarity list. Adds apply while there are at most six
    /// entries, removes on an empty list fail, AddPowerAdded fails unless the row's Type is 1, and
    /// more than six entries after any step fails. Example: [3,2] with AddBlue, RemoveHighest gives
    /// [3,2,2], then [2,2], which passes.
    /// </summary>
    private static bool CheckSlotRefit(UnitData unitData, List<int> rares, List<SlotRefitType> total)
    {
        foreach (var item in total)
        {
            switch (item)
            {
                case SlotRefitType.AddWhite:
                    // At exactly six entries the add still runs, and the count check below then
                    // fails on seven. A full slot list therefore rejects any further add.
                    if (rares.Count <= 6)
                        rares.Add(1);
                    break;
                case SlotRefitType.AddBlue:
                    if (rares.Count <= 6)
                        rares.Add(2);
                    break;
                case SlotRefitType.AddPurple:
                    if (rares.Count <= 6)
                        rares.Add(3);
                    break;
                case SlotRefitType.AddHighest:
                    if (rares.Count <= 6)
                    {
                        if (rares.Count > 0)
                        {
                            // Sorted descending, so index 0 is the highest rarity and the last
                            // index is the lowest.
                            rares = rares.OrderByDescending(item => item).ToList();
                            rares.Add(rares[0]);
                        }

                    }
                    break;
                case SlotRefitType.AddLowest:
                    if (rares.Count <= 6)
                    {
                        if (rares.Count > 0)
                        {
                            rares = rares.OrderByDescending(item => item).ToList();
                            rares.Add(rares[rares.Count - 1]);
                        }

                    }
                    break;
                case SlotRefitType.RemoveHighest:
                    if (rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();

                        rares.RemoveAt(0);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case SlotRefitType.RemoveLowest:
                    if (rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();

                        rares.RemoveAt(rares.Count - 1);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case SlotRefitType.AddPowerAdded:
                    if (unitData.GetData().Type != 1)
                    {
                        return false;
                    }
                    break;
                case SlotRefitType.ClearSlot:
                    rares.Clear();
                    break;
                // Other refit types, DemoteHighest among them, leave the rarities unchanged here.
                default:
                    break;
            }
            // Re-sorting after every step keeps index 0 as the highest rarity for the next refit.
            rares = rares.OrderByDescending(item => item).ToList();
            if (rares.Count > 6)
            {
                return false;
            }
        }
        return true;

    }


    /// <summary>
    /// Gives the final rarities, sorted high to low, by replaying slotRefitTypes over the current
    /// row's PowerSlot. Unlike CheckSlotRefit it never fails: steps that cannot apply are skipped.
    /// Example: [3,1] with DemoteHighest, AddWhite gives [2,1], then [2,1,1].
    /// </summary>
    public static List<int> GetSlotsRares(UnitData unitData)
    {
        List<int> rares;


        rares = new List<int>();
        for (int i = 0; i < unitData.GetData().PowerSlot.Length; i++)
        {
            rares.Add(unitData.GetData().PowerSlot[i]);
        }

        // Base slot count before any refit. White/blue/purple adds need it to be non-zero, so a
        // unit with no base slots never gains colour slots from them.
        int count = rares.Count;
        foreach (var item in unitData.slotRefitTypes)
        {
            switch (item)
            {
                case SlotRefitType.AddWhite:
                    // Adds apply only below six entries, so the result never grows past six
                    // through adds.
                    if (rares.Count < 6)
                    {
                        if (count != 0)
                            rares.Add(1);
                    }
                    break;
                case SlotRefitType.AddBlue:
                    if (rares.Count < 6)
                    {
                        if (count != 0)
                            rares.Add(2);
                    }
                    break;
                case SlotRefitType.AddPurple:
                    if (rares.Count < 6)
                    {
                        if (count != 0)
                            rares.Add(3);
                    }
                    break;
                case SlotRefitType.AddHighest:
                    if (rares.Count < 6)
                    {
                        if (rares.Count > 0)
                        {
                            rares = rares.OrderByDescending(item => item).ToList();
                            rares.Add(rares[0]);
                        }

                    }
                    break;
                case SlotRefitType.AddLowest:
                    if (rares.Count < 6)
                    {
                        if (rares.Count > 0)
                        {
                            rares = rares.OrderByDescending(item => item).ToList();
                            rares.Add(rares[rares.Count - 1]);
                        }

                    }
                    break;
                // Removes on an empty list are ignored here instead of failing.
                case SlotRefitType.RemoveHighest:
                    if (rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();

                        rares.RemoveAt(0);
                    }
                    break;
                case SlotRefitType.RemoveLowest:
                    if (rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();

                        rares.RemoveAt(rares.Count - 1);
                    }
                    break;
                // Lowers the highest rarity by one and never takes it below 1.
                case SlotRefitType.DemoteHighest:
                    if (rares.Count > 0)
                    {
                        rares = rares.OrderByDescending(item => item).ToList();
                        if (rares[0] > 1)
                            rares[0] -= 1;
                    }
                    break;
                case SlotRefitType.ClearSlot:
                    rares.Clear();
                    break;
                default:
                    break;
            }
            rares = rares.OrderByDescending(item => item).ToList();
        }
        return rares;
    }

    /// <summary>
    /// Merges runs of equal adjacent refits into one translated label with a count. Example:
    /// [AddBlue, AddBlue, RemoveLowest] gives "Blue×2" and "RemoveLowest". Equal refits that are
    /// not adjacent are listed apart.
    /// </summary>
    public static List<string> GetRefitStrings(UnitData unitData)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < unitData.slotRefitTypes.Count; i++)
        {
            int num = 0;
            CheckHowManySame(unitData.slotRefitTypes, i, ref num);
            if (num > 0)
            {
                list.Add(LeanLocalization.GetTranslationText(GetRefitString(unitData.slotRefitTypes[i])) + "×" + (num + 1));
                // Skips the entries already counted in this run.
                i += num;
            }
            else
            {
                list.Add(LeanLocalization.GetTranslationText(GetRefitString(unitData.slotRefitTypes[i])));
            }
        }

        return list;
    }

    /// <summary>
    /// Counts how many entries directly after index equal it, one recursive call per match.
    /// Example: index 0 of [A,A,A,B] gives num 2. num must start at 0.
    /// </summary>
    public static void CheckHowManySame(List<SlotRefitType> slotRefits, int index, ref int num)
    {
        if (slotRefits.Count == index + 1) return;
        if (slotRefits[index] == slotRefits[index + 1])
        {
            num += 1;
            CheckHowManySame(slotRefits, index + 1, ref num);
        }
    }


    /// <summary>
    /// Maps a refit to its localization key. Unlisted types give null.
    /// </summary>
    public static string GetRefitString(SlotRefitType refitType)
    {
        switch (refitType)
        {
            case SlotRefitType.AddWhite:
                return "UnitData/SlotRefit_White";
            case SlotRefitType.AddBlue:
                return "UnitData/SlotRefit_Blue";
            case SlotRefitType.AddPurple:
                return "UnitData/SlotRefit_Purple";
            case SlotRefitType.AddHighest:
                return "UnitData/SlotRefit_AddHeighest";
            case SlotRefitType.AddLowest:
                return "UnitData/SlotRefit_AddLowest";
            case SlotRefitType.RemoveHighest:
                return "UnitData/SlotRefit_RemoveHighest";
            case SlotRefitType.RemoveLowest:
                return "UnitData/SlotRefit_RemoveLowest";
            case SlotRefitType.DemoteHighest:
                return "UnitData/SlotRefit_DemoteHighest";
            case SlotRefitType.AddEquiptLimit:
                return "UnitData/SlotRefit_AddEquiptLimit";
            case SlotRefitType.SubEquiptLimit:
                return "UnitData/SlotRefit_SubEquiptLimit";
            case SlotRefitType.Duplicate:
                return "UnitData/SlotRefit_Duplicate";
            case SlotRefitType.AddPowerAdded:
                return "UnitData/SlotRefit_AddPowerAdded";
            case SlotRefitType.ClearSlot:
                return "UnitData/SlotRefit_ClearSlot";
            default:
                return null;
        }
    }

    /// <summary>
    /// Matches by id. An equipped cell is used only when it can level up; it levels and re-equips.
    /// Otherwise the first inventory unit with that id is levelled through the item's own LvUp,
    /// with no level check here.
    /// </summary>
    public static void UpgradePlayerUnit(int id)
    {
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.id == id && item.unitData.CheckLvUpable())
            {
                item.unitData.LvUp();
                item.EquipShipUnit(item.unitData, true);
                return;
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.id == id)
            {
                item.LvUp();
                return;
            }
        }

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Upgrade_2");

    }


    /// <summary>
    /// Collects equipped units first and inventory units second, each only if a next level exists.
    /// </summary>
    public static List<UnitData> GetUpgradeableUnitData()
    {
        List<UnitData> list = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.CheckLvUpable())
            {
                list.Add(item.unitData);
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.CheckLvUpable())
            {
                list.Add(item.unitData);
            }
        }
        return list;
    }

    /// <summary>
    /// Counts units in both places that have a row one level below.
    /// </summary>
    public static int CheckDegradeableNum()
    {
        int num = 0;
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.CheckLvDownable())
            {
                num += 1;
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.CheckLvDownable())
            {
                num += 1;
            }
        }
        return num;
    }

    /// <summary>
    /// Calls GetData on each unit, so a unit with no row for its level would give null here.
    /// </summary>
    public static int CheckRareNum(int rare)
    {
        int num = 0;
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.GetData().Rare == rare)
            {
                num += 1;
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.GetData().Rare == rare)
            {
                num += 1;
            }
        }
        return num;
    }

    /// <summary>
    /// Compares references, so an equal copy made by Clone is not counted as equipped.
    /// </summary>
    public static bool IsEquipted(UnitData unitData)
    {

        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData == unitData)
            {
                return true;
            }
        }
        return false;
    }


    public static List<UnitData> GetPlayerUnits()
    {
        List<UnitData> list = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            list.Add(item.unitData);
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            list.Add(item.unitData);
        }
        return list;
    }

    /// <summary>
    /// Level 1 counts as not upgraded, and any level above 1 counts as upgraded.
    /// </summary>
    public static List<UnitData> GetPlayerUnitsByUnupgraded()
    {
        List<UnitData> list = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.lv == 1)
            list.Add(item.unitData);
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.lv == 1)
                list.Add(item.unitData);
        }
        return list;
    }
    public static List<UnitData> GetPlayerUnitsByUpgraded()
    {
        List<UnitData> list = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.lv > 1)
                list.Add(item.unitData);
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.lv > 1)
                list.Add(item.unitData);
        }
        return list;
    }
    /// <summary>
    /// Reads the cached row field directly instead of calling GetData, so the row must already be
    /// loaded.
    /// </summary>
    public static List<UnitData> GetPlayerUnitsByGenera(int genera)
    {
        List<UnitData> list = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.dataShipUnit.Genera.Contains(genera))
                list.Add(item.unitData);
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.dataShipUnit.Genera.Contains(genera))
                list.Add(item.unitData);
        }
        return list;
    }


    /// <summary>
    /// Finds the unit by reference. Equipped units level up and re-equip. Inventory units level up
    /// through the item and raise refreshInventory and itemRefresh so the inventory view updates.
    /// </summary>
    public static void UpgradePlayerUnit(UnitData unitData)
    {
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData == unitData)
            {
                item.unitData.LvUp();
                item.EquipShipUnit(item.unitData, true);
                return;
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData == unitData)
            {
                item.LvUp();
                Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.itemRefresh, item);
                return;
            }
        }

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Upgrade/Upgrade_2");

    }

    /// <summary>
    /// Same search as the upgrade. Inventory units step down through the unit itself and raise the
    /// same refresh events.
    /// </summary>
    public static void DegradePlayerUnit(UnitData unitData)
    {
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData == unitData)
            {
                item.unitData.LvDown();
                item.EquipShipUnit(item.unitData, true);
                return;
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData == unitData)
            {
                item.unitData.LvDown();
                Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.itemRefresh, item);
                return;
            }
        }
    }

    /// <summary>
    /// Puts the replacement in place of the matched unit, by reference, in its cell or inventory
    /// item. It does nothing when both are the same object. The original is left unchanged.
    /// </summary>
    public static void RefreshPlayerUnit(UnitData unitData, UnitData changeUnitData,string sound = null)
    {
        if (unitData == changeUnitData) return;

        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData == unitData)
            {
                item.unitData = changeUnitData;
                item.EquipShipUnit(item.unitData, true);
                return;
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData == unitData)
            {
                item.unitData = changeUnitData;
                Singleton<EventCenter>.Instance().EventTrigger(EventName.itemRefresh, item);
                return;
            }
        }
        if (sound == null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Upgrade/Upgrade_2");
        }
        else
        {
            Singleton<AudioManager>.Instance().PlaySound(sound);
        }
    }

    /// <summary>
    /// Refreshes the holder of an already changed unit: equipped units re-equip, and inventory
    /// units raise itemRefresh.
    /// </summary>
    public static void RefreshPlayerUnit(UnitData unitData,string sound = null)
    {

        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData == unitData)
            {
                item.EquipShipUnit(item.unitData, true);
                return;
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData == unitData)
            {
                Singleton<EventCenter>.Instance().EventTrigger(EventName.itemRefresh, item);
                return;
            }
        }
        if (sound == null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Upgrade/Upgrade_2");
        }
        else
        {
            Singleton<AudioManager>.Instance().PlaySound(sound);
        }
    }

    /// <summary>
    /// Equipped units are cleared by equipping null. Inventory units are removed from ItemManager.
    /// </summary>
    public static void RemovePlayerUnit(UnitData unitData)
    {

        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData == unitData)
            {
                item.EquipShipUnit(null, true);
                return;
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData == unitData)
            {
                Singleton<ItemManager>.Instance().RemoveItem(item);
                return;
            }
        }
    }

    /// <summary>
    /// Lists units in both places that have at least one refit.
    /// </summary>
    public static List<UnitData> GetPlayerSlotRefitedUnitData()
    {
        List<UnitData> list = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.slotRefitTypes.Count > 0)
            {
                list.Add(item.unitData);
            }
        }

        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.slotRefitTypes.Count > 0)
            {
                list.Add(item.unitData);
            }
        }
        return list;
    }


    /// <summary>
    /// Appends to the unit's list in place, so any clone still sharing this list sees the entry
    /// too. Equipped units are then re-equipped so the change takes effect.
    /// </summary>
    public static void AddSlotRefit(UnitData unitData, SlotRefitType slotRefitType)
    {
        unitData.slotRefitTypes.Add(slotRefitType);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Slot/Slot_Reform");

        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData == unitData)
            {
                item.EquipShipUnit(item.unitData, true);
                return;
            }
        }

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Upgrade/Upgrade_2");
    }

    /// <summary>
    /// 让槽位划掉
    /// </summary>
    /// <param name="unitData"></param>
    /// <param name="count"></param>
    public static void RemoveHighestSlot(UnitData unitData,int count = 1)
    {
        // A negative count does nothing. A count of 0 still builds a copy and swaps it in.
        if (count < 0)
        {
            return;
        }
        List<SlotRefitType> total = new List<SlotRefitType>();

        foreach (var item in unitData.slotRefitTypes)
        {
            total.Add(item);
        }

        for (int i = 0; i < count; i++)
        {
            total.Add(SlotRefitType.RemoveHighest);

        }

        // Builds a modified copy with its own refit list, so the original's shared list is not
        // touched. RefreshPlayerUnit then puts the copy in the original's place.
        UnitData newData = UnitData.Clone(unitData);
        newData.slotRefitTypes = total;

        UnitData.RefreshPlayerUnit(unitData, newData);
    }

    /// <summary>
    /// Linear search through all rows of the id. It returns null when no row has that level.
    /// </summary>
    public static DataShipUnit GetDataShipUnit(int ID, int LV)
    {

        foreach (DataShipUnit item in DataShipUnitManager.Instance().GetDataListByID(ID))
        {
            if (item.Lv == LV)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new unit at the given level when the id is in the current wanted process's pool.
    /// It returns null when there is no process or no match, and the level is not checked against
    /// the pool.
    /// </summary>
    public static UnitData GetUnitDataFromPool(int ID, int LV)
    {
        if (Singleton<WantedManager>.Instance().wantedProcess == null) return null;
        foreach (var item in Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool)
        {
            if (item.ID == ID)
            {
                return new UnitData(ID, LV);
            }
        }

        return null;
    }


    /// <summary>
    /// Fills the translated description template: property values take the first placeholders and
    /// Args follow. Example: two properties and Args [5] give {0},{1} for the properties and {2}=5.
    /// Literal "\n" sequences become newlines.
    /// </summary>
    public static string FormatDescription(DataShipUnit dataShipUnit)
    {
        string des = LeanLocalization.GetTranslationText(dataShipUnit.Description);
        // Copying into object[] lets string.Format take each value as its own argument. A
        // value-type array passed as one object would fill only {0}.
        object[] proDes = (object[])ArrayList.Adapter(dataShipUnit.Propertys.Values.ToArray()).ToArray(typeof(object));
        object[] argDes = (object[])ArrayList.Adapter(dataShipUnit.Args).ToArray(typeof(object));
        object[] all = proDes.Concat(argDes).ToArray();
        try
        {
            return string.Format(des, all).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            Debug.LogError(dataShipUnit.ID);

            throw;
        }


    }
    /// <summary>
    /// Uses the text component's current text as the template instead of the translated
    /// Description.
    /// </summary>
    public static string FormatDescription(TMPro.TextMeshProUGUI text, DataShipUnit dataShipUnit)
    {
        object[] proDes = (object[])ArrayList.Adapter(dataShipUnit.Propertys.Values.ToArray()).ToArray(typeof(object));
        object[] argDes = (object[])ArrayList.Adapter(dataShipUnit.Args).ToArray(typeof(object));
        object[] all = proDes.Concat(argDes).ToArray();
        try
        {
            return string.Format(text.text, all).Replace("\\n", "\n");
        }
        catch (Exception)
        {
            DebugLog.LogError(dataShipUnit.ID);
            Debug.LogError(text.text);
            throw;
        }


    }

    /// <summary>
    /// Places skill dynamic values first and the row's Args after them; properties are left out.
    /// Example: dynamic [10] with Args [3,4] gives {0}=10, {1}=3, {2}=4. With no dynamic values it
    /// falls back to the property-plus-Args overload.
    /// </summary>
    public static string FormatDescription(TMPro.TextMeshProUGUI text, ShipUnitSkill skill)
    {

        List<int> allArgs = new List<int>();

        foreach (var item in skill.dynamicValues)
        {
            allArgs.Add(item.Value.Value);
        }

        if (allArgs.Count == 0)
        {
            return FormatDescription(text, skill.dataShipUnit);
        }
        else
        {
            for (int i = 0; i < skill.dataShipUnit.Args.Length; i++)
            {
                allArgs.Add(skill.dataShipUnit.Args[i]);
            }
            return string.Format(text.text, (object[])ArrayList.Adapter(allArgs).ToArray(typeof(object))).Replace("\\n", "\n");
        }
    }
}
