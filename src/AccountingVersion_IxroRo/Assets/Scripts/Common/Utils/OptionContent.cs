/*
 * Base behaviour for one configured piece of an encounter option: it keeps weight, group, args,
 * jump targets and an order, plus a reference back to the owning Option. Init stores the
 * configured values. Subclasses override OnOptionInit to rewrite the description, Check to allow
 * or hide the option, and Do to apply effects. Helpers search the player's units in two pools,
 * equipped ship cells and item-held units. They swap description placeholders and log each swap in
 * option.currentDesReplaces, and read or write integers in Define.defineValue's event dictionaries
 * under the key's string form. Helpers that touch option dereference it, so it must be assigned
 * before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using Utils;

public class OptionContent
{
    public int weight;
    public int group;
    public int[] args;
    public int[] jumpID;
    public int order;
    /// <summary>
    /// Left out of LitJson serialization; it is assigned apart from Init, and every helper that
    /// reads option depends on it being set.
    /// </summary>
    [LitJson.Extensions.JsonIgnore] public Option option;

    /// <summary>
    /// The arrays are stored by reference, so later changes by the caller to args or jumpID are
    /// seen here.
    /// </summary>
    public void Init(int weight, int group, int[] args, int[] jumpID, int order)
    {
        this.weight = weight;
        this.group = group;
        this.args = args;
        this.jumpID = jumpID;
        this.order = order;
    }

    /// <summary>
    /// des is passed by ref so overrides can rewrite it in place, usually through the
    /// ReplayceOrder/Replayce helpers, which also log the change on option.
    /// </summary>
    public virtual void OnOptionInit(ref string des)
    {

    }

    /// <summary>
    /// Appends to the owning option's item list with no duplicate check.
    /// </summary>
    protected void SignItemInfo(Item item)
    {
        option.items.Add(item);
    }

    public virtual bool Check()
    {
        return true;
    }

    public virtual void Do()
    {

    }

    /// <summary>
    /// Only the second jumpID entry counts as the cancel target; with fewer than two entries
    /// option.jumpID keeps whatever value it already had.
    /// </summary>
    protected virtual void ToEventCancel()
    {
        if (jumpID.Length > 1)
            option.jumpID = jumpID[1];
    }

    /// <summary>
    /// An option.jumpID of 0 means no follow-up event, so the encounter ends; any other value
    /// starts that event with the collected nextDesReplaces.
    /// </summary>
    protected virtual void ToEventOver()
    {
        if (option.jumpID != 0)
            EncounterEvent.Event(option.jumpID, option.nextDesReplaces);
        else
            EncounterEvent.EventOver();
    }

    /// <summary>
    /// Treats the two pools as one list: the drawn index picks a ship cell when below the cell
    /// count, else the item at index minus that count. For example, with 3 cells and 2 items, index
    /// 3 returns onInfo[0].
    /// </summary>
    protected UnitData GetRandomUnit()
    {
        var onBoard = new List<ShipCell>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
            onBoard.Add(item);
        var onBoardNum = onBoard.Count;

        var onInfo = new List<ItemUnit>();
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
            onInfo.Add(item);
        var onInfoNum = onInfo.Count;

        // With both pools empty there is nothing to draw from, so null is returned before
        // RandomRange is called.
        if (onBoardNum == 0 && onInfoNum == 0)
            return null;

        var index = UtilsClass.RandomRange(0, onBoardNum + onInfoNum);
        if (index < onBoardNum)
            return onBoard[index].unitData;
        else
            return onInfo[index - onBoardNum].unitData;
    }

    /// <summary>
    /// 获取总生物数量
    /// </summary>
    protected int GetUnitNum()
    {
        // Total of equipped ship cells plus item-held units, counted separately even if they share
        // ids.
        return 0 + Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells().Count + Singleton<ItemManager>.Instance().itemUnits.Count;
    }

    /// <summary>
    /// 获取指定稀有度的生物数量
    /// </summary>
    /// <param name="rare">稀有度</param>
    protected int GetUnitNumByRare(int rare)
    {
        // The Rare value comes from each unit's GetData() record, and both pools are counted.
        int num = 0;
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.GetData().Rare == rare)
                num++;
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.GetData().Rare == rare)
                num++;
        }
        return num;
    }

    /// <summary>
    /// 根据id获得玩家拥有的具体生物
    /// </summary>
    protected UnitData GetUnit(int ID)
    {
        // Equipped cells are searched first, so when both pools hold the same id the ship cell's
        // unit is returned.
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.id == ID)
            {
                return item.unitData;
            }
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.id == ID)
            {
                return item.unitData;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据id获得玩家拥有的具体生物
    /// </summary>
    protected List<UnitData> GetUnits(List<int> IDs)
    {
        // Mutates the caller's IDs list: each match removes one occurrence of that id. So [5, 5]
        // can match two units with id 5, and the caller is left with only the ids that found no
        // unit.
        List <UnitData> units = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (IDs.Contains(item.unitData.id))
            {
                IDs.Remove(item.unitData.id);
                units.Add(item.unitData);
            }
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (IDs.Contains(item.unitData.id))
            {
                IDs.Remove(item.unitData.id);
                units.Add(item.unitData);
            }
        }
        return units;
    }

    /// <summary>
    /// 随机获取一个可升级的生物
    /// </summary>
    /// <param name="except">排除的生物id</param>
    public static UnitData GetRandomUpgradeableUnit(List<int> except = null)
    {
        // Same pooled draw as GetRandomUnit, but only over units that pass
        // UnitData.CheckUpgradeable and whose id is not in except. A null except excludes nothing.
        var onBoard = new List<ShipCell>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (!UnitData.CheckUpgradeable(item.unitData))
                continue;
            if (except != null && except.Contains(item.unitData.id))
                continue;
            onBoard.Add(item);
        }
        var onBoardNum = onBoard.Count;

        var onInfo = new List<ItemUnit>();
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (!UnitData.CheckUpgradeable(item.unitData))
                continue;
            if (except != null && except.Contains(item.unitData.id))
                continue;
            onInfo.Add(item);
        }
        var onInfoNum = onInfo.Count;

        // Null when every unit was filtered out or both pools are empty.
        if (onBoardNum == 0 && onInfoNum == 0)
            return null;

        var index = UtilsClass.RandomRange(0, onBoardNum + onInfoNum);
        if (index < onBoardNum)
            return onBoard[index].unitData;
        else
            return onInfo[index - onBoardNum].unitData;
    }

    /// <summary>
    /// 随机获取num个可升级的生物,若不足则返回null
    /// </summary>
    /// <param name="num"></param>
    protected List<UnitData> GetRandomUpgradeableUnits(int num)
    {
        // Gathers every upgradeable unit from both pools into one flat list before sampling.
        List<UnitData> allCanUp = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (UnitData.CheckUpgradeable(item.unitData))
                allCanUp.Add(item.unitData);
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (UnitData.CheckUpgradeable(item.unitData))
                allCanUp.Add(item.unitData);
        }

        // The caller gets null, not a shorter list, when fewer than num units qualify.
        if (allCanUp.Count < num)
            return null;

        return UtilsClass.RandomValues(allCanUp, num);
    }

    /// <summary>
    /// 返回可以升级的生物中的最多num个
    /// </summary>
    /// <param name="num"></param>
    protected List<UnitData> GetRandomUpgradeableUnitsCanLowThanNum(int num)
    {
        List<UnitData> allCanUp = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (UnitData.CheckUpgradeable(item.unitData))
                allCanUp.Add(item.unitData);
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (UnitData.CheckUpgradeable(item.unitData))
                allCanUp.Add(item.unitData);
        }

        // There is no count check here, so the result is whatever RandomValues returns when the
        // pool may hold fewer than num units.
        return UtilsClass.RandomValues(allCanUp, num);
    }

    /// <summary>
    /// 返回所有炮单位数据
    /// </summary>
    protected List<UnitData> GetAllCannon()
    {
        // The configured Type is an int, compared with UnitType.Cannon cast to int, across both
        // pools.
        List<UnitData> cannons = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.GetData().Type == (int)UnitType.Cannon)
                cannons.Add(item.unitData);
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.GetData().Type == (int)UnitType.Cannon)
                cannons.Add(item.unitData);
        }
        return cannons;
    }

    /// <summary>
    /// 返回所有装置单位数据
    /// </summary>
    protected List<UnitData> GetAllDevice()
    {
        // Same scan as GetAllCannon, keyed on UnitType.Device.
        List<UnitData> devices = new List<UnitData>();
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (item.unitData.GetData().Type == (int)UnitType.Device)
                devices.Add(item.unitData);
        }
        foreach (var item in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (item.unitData.GetData().Type == (int)UnitType.Device)
                devices.Add(item.unitData);
        }
        return devices;
    }

    /// <summary>
    /// The placeholder is this content's order in brackets, e.g. order 2 gives "[2]". Every
    /// occurrence is replaced with the content wrapped in the colour's RGB hex. The record key adds
    /// the owning option's order, e.g. "&lt;OP1&gt;[2]". It returns false and leaves des untouched
    /// when the placeholder is absent.
    /// </summary>
    protected bool ReplayceOrder(ref string des, string content, UnityEngine.Color color)
    {
        if (des.Contains("[" + order.ToString() + "]"))
        {
            string contentTran = RareColor.GetColorForm(UnityEngine.ColorUtility.ToHtmlStringRGB(color), content);
            des = des.Replace("[" + order.ToString() + "]", contentTran);
            option.currentDesReplaces.Add("<OP" + option.order.ToString() + ">[" + order.ToString() + "]", contentTran);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same as the Color overload, but the colour string goes straight to RareColor.GetColorForm.
    /// </summary>
    protected bool ReplayceOrder(ref string des, string content, string color)
    {
        if (des.Contains("[" + order.ToString() + "]"))
        {
            string contentTran = RareColor.GetColorForm(color, content);
            des = des.Replace("[" + order.ToString() + "]", contentTran);
            option.currentDesReplaces.Add("<OP" + option.order.ToString() + ">[" + order.ToString() + "]", contentTran);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Uncoloured form: the raw content replaces the placeholder and is recorded.
    /// </summary>
    protected bool ReplayceOrder(ref string des, string content)
    {
        if (des.Contains("[" + order.ToString() + "]"))
        {
            des = des.Replace("[" + order.ToString() + "]", content);
            option.currentDesReplaces.Add("<OP" + option.order.ToString() + ">[" + order.ToString() + "]", content);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Like ReplayceOrder but targets "[index]" for any given index, so one content can fill
    /// several placeholders.
    /// </summary>
    protected bool ReplayceIndex(int index,ref string des, string content)
    {
        if (des.Contains("[" + index.ToString() + "]"))
        {
            des = des.Replace("[" + index.ToString() + "]", content);
            option.currentDesReplaces.Add("<OP" + option.order.ToString() + ">[" + index.ToString() + "]", content);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Replaces any literal token; the recorded key is "&lt;OP" + option order + "&gt;" followed by
    /// the token itself.
    /// </summary>
    protected bool Replayce(ref string des,string ori, string content)
    {
        if (des.Contains(ori))
        {
            des = des.Replace(ori, content);
            option.currentDesReplaces.Add("<OP" + option.order.ToString() + ">" + ori, content);
            return true;
        }
        return false;
    }
    protected bool Replayce(ref string des, string ori, string content,UnityEngine.Color color)
    {
        if (des.Contains(ori))
        {
            string contentTran = RareColor.GetColorForm(UnityEngine.ColorUtility.ToHtmlStringRGB(color), content);
            des = des.Replace(ori, contentTran);
            option.currentDesReplaces.Add("<OP" + option.order.ToString() + ">" + ori, contentTran);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Upsert into eventValues; int keys are stored as strings, so 7 and "7" are the same slot.
    /// </summary>
    protected void SetDicValue(int key, int value)
    {
        if (Define.defineValue.eventValues.ContainsKey(key.ToString()))
            Define.defineValue.eventValues[key.ToString()] = value;
        else
            Define.defineValue.eventValues.Add(key.ToString(), value);
    }

    /// <summary>
    /// Returns -1 when the key is absent, so a stored -1 looks the same as a missing one.
    /// </summary>
    protected int GetDicValue(int key)
    {
        if (Define.defineValue.eventValues.ContainsKey(key.ToString()))
            return Define.defineValue.eventValues[key.ToString()];
        else
            return -1;
    }

    /// <summary>
    /// Removes the key entirely, so a later GetDicValue returns -1.
    /// </summary>
    protected void ClearDicValue(int key)
    {
        if (Define.defineValue.eventValues.ContainsKey(key.ToString()))
            Define.defineValue.eventValues.Remove(key.ToString());
    }

    /// <summary>
    /// Creates the list on first use, then appends, so repeated calls build up a sequence.
    /// </summary>
    protected void SetDicListValue(int key, int value)
    {
        if (!Define.defineValue.eventListValues.ContainsKey(key.ToString()))
            Define.defineValue.eventListValues.Add(key.ToString(), new List<int>());
        Define.defineValue.eventListValues[key.ToString()].Add(value);
    }
    /// <summary>
    /// Pads with zeros up to index before writing, e.g. [7] with index 3 becomes [7, 0, 0, value].
    /// A negative index skips the loop and makes the List indexer throw.
    /// </summary>
    protected void SetDicListValue(int key, int index, int value)
    {
        if (!Define.defineValue.eventListValues.ContainsKey(key.ToString()))
            Define.defineValue.eventListValues.Add(key.ToString(), new List<int>());
        while (Define.defineValue.eventListValues[key.ToString()].Count <= index)
            Define.defineValue.eventListValues[key.ToString()].Add(0);
        Define.defineValue.eventListValues[key.ToString()][index] = value;
    }

    /// <summary>
    /// Returns the stored list itself, so changes by the caller change the stored state; it returns
    /// null when the key is absent.
    /// </summary>
    protected List<int> GetDicListValue(int key)
    {
        if (Define.defineValue.eventListValues.ContainsKey(key.ToString()))
            return Define.defineValue.eventListValues[key.ToString()];
        else
            return null;
    }

    /// <summary>
    /// Empties the list but keeps the key, unlike ClearDicValue, which removes it.
    /// </summary>
    protected void ClearDicListValue(int key)
    {
        if (Define.defineValue.eventListValues.ContainsKey(key.ToString()))
            Define.defineValue.eventListValues[key.ToString()].Clear();
    }

    /// <summary>
    /// The Global helpers mirror the ones above but use the separate eventValuesGlobal and
    /// eventListValuesGlobal dictionaries.
    /// </summary>
    protected void SetDicValueGlobal(int key, int value)
    {
        if (Define.defineValue.eventValuesGlobal.ContainsKey(key.ToString()))
            Define.defineValue.eventValuesGlobal[key.ToString()] = value;
        else
            Define.defineValue.eventValuesGlobal.Add(key.ToString(), value);
    }

    protected int GetDicValueGlobal(int key)
    {
        if (Define.defineValue.eventValuesGlobal.ContainsKey(key.ToString()))
            return Define.defineValue.eventValuesGlobal[key.ToString()];
        else
            return -1;
    }

    protected void ClearDicValueGlobal(int key)
    {
        if (Define.defineValue.eventValuesGlobal.ContainsKey(key.ToString()))
            Define.defineValue.eventValuesGlobal.Remove(key.ToString());
    }

    protected void SetDicListValueGlobal(int key, int value)
    {
        if (!Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
            Define.defineValue.eventListValuesGlobal.Add(key.ToString(), new List<int>());
        Define.defineValue.eventListValuesGlobal[key.ToString()].Add(value);
    }
    protected void SetDicListValueGlobal(int key, int index, int value)
    {
        if (!Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
            Define.defineValue.eventListValuesGlobal.Add(key.ToString(), new List<int>());
        while (Define.defineValue.eventListValuesGlobal[key.ToString()].Count <= index)
            Define.defineValue.eventListValuesGlobal[key.ToString()].Add(0);
        Define.defineValue.eventListValuesGlobal[key.ToString()][index] = value;
    }

    protected List<int> GetDicListValueGlobal(int key)
    {
        if (Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
            return Define.defineValue.eventListValuesGlobal[key.ToString()];
        else
            return null;
    }

    /// <summary>
    /// RemoveAt shifts later entries down one place, and an out-of-range index throws.
    /// </summary>
    protected void RemoveDicListValueGlobal(int key, int index)
    {
        if (Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
            Define.defineValue.eventListValuesGlobal[key.ToString()].RemoveAt(index);
    }

    protected void ClearDicListValueGlobal(int key)
    {
        if (Define.defineValue.eventListValuesGlobal.ContainsKey(key.ToString()))
            Define.defineValue.eventListValuesGlobal[key.ToString()].Clear();
    }

    /// <summary>
    /// Wraps the text in the RareColor.importentKey colour. ToEventOver passes these entries to
    /// EncounterEvent.Event.
    /// </summary>
    protected void AddNextDesTranslatedRalace(string replace)
    {
        option.nextDesReplaces.Add(RareColor.GetColorForm(RareColor.importentKey, replace));
    }
    protected void AddNextDesTranslatedRalace(string replace,UnityEngine.Color color)
    {
        option.nextDesReplaces.Add(RareColor.GetColorForm(UnityEngine.ColorUtility.ToHtmlStringRGB(color), replace));
    }

    /// <summary>
    /// Marks only the first unfinished bounty whose id equals currentBountyEvents, and fires
    /// bountyEventFinished once. If that bounty is already finished or missing, nothing happens.
    /// </summary>
    protected void SetBountyFinished()
    {
        foreach (var item in Singleton<WantedManager>.Instance().wantedProcess.bountyEvents)
        {
            if (item.id == Singleton<WantedManager>.Instance().wantedProcess.currentBountyEvents && !item.finished)
            {
                item.finished = true;
                Singleton<EventCenter>.Instance().EventTrigger(EventName.bountyEventFinished);
                break;
            }
        }
    }

    /// <summary>
    /// 玩家舰船id在目标列表中时返回true，否则隐藏选项
    /// </summary>
    /// <param name="targetIDs"></param>
    protected bool CheckShip(int[] targetIDs)
    {
        // A false result also sets option.isHide, so the option is hidden as well as rejected.
        int playerShipID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        if (targetIDs.Contains(playerShipID))
        {
            return true;
        }
        option.isHide = true;
        return false;
    }

    /// <summary>
    /// 玩家种族为All或在目标列表中时返回true，否则隐藏选项
    /// </summary>
    /// <param name="targets"></param>
    protected bool CheckRace(int[] targets)
    {
        // Race.All passes whatever the targets are. Otherwise the race's int value must match an
        // entry, or the option is hidden.
        var race = Singleton<ShipDatasManager>.Instance().currentPilotData.race;
        if (race == Race.All)
            return true;
        foreach (var item in targets)
        {
            if ((int)race == item)
            {
                return true;
            }
        }
        option.isHide = true;
        return false;
    }

    /// <summary>
    /// 玩家种族为All或为目标种族时返回true，否则隐藏选项
    /// </summary>
    /// <param name="target"></param>
    protected bool CheckRace(int target)
    {
        var race = Singleton<ShipDatasManager>.Instance().currentPilotData.race;
        if (race == Race.All)
            return true;
        if ((int)race == target)
            return true;
        option.isHide = true;
        return false;
    }

    protected bool CheckShopTreasure(Tool.Database.DataTreasure dataTreasure)
    {
        // Only GainType values 0 and 1 are accepted.
        if (dataTreasure.GainType == 0 || dataTreasure.GainType == 1)
            return true;
        return false;
    }
}
