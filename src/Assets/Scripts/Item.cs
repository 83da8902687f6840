/*
 * Defines the reward and inventory item types that the game passes around as Item, each tagged
 * with an ItemType that its constructors fill in by default. Most subclasses only carry a number,
 * an ID or a data record. ItemTreasure also looks up its data-table entry, builds and removes the
 * reflection-created skill that gives the treasure its effect, and formats its description text.
 * The choice types turn a list of IDs into data records to pick from later.
 */
using System.Collections.Generic;
using Lean.Localization;
using LitJson.Extensions;
using Tool.Database;
using UnityEngine;

/// <summary>
/// Base of every reward; itemType tells consumers which subclass it is and how to handle it.
/// </summary>
public class Item
{
    public ItemType itemType;

    public Item()
    {
    }

    public Item(ItemType itemType)
    {
        this.itemType = itemType;
    }
}

public class ItemChoice : Item
{
    public List<UnitData> datas = new List<UnitData>();

    /// <summary>
    /// The list is kept as passed, replacing the empty default.
    /// </summary>
    public ItemChoice(List<UnitData> datas, ItemType itemType = ItemType.Choice) : base(itemType)
    {
        this.datas = datas;
    }
}

public class ItemCoin : Item
{
    public int num;

    public ItemCoin()
    {
    }

    public ItemCoin(int num, ItemType itemType = ItemType.StarCoin) : base(itemType)
    {
        this.num = num;
    }
}

/// <summary>
/// Uses the same num field as ItemCoin, but is tagged ExtraCoin by default.
/// </summary>
public class ItemExtraCoin : ItemCoin
{
    public ItemExtraCoin()
    {
    }

    public ItemExtraCoin(int num, ItemType itemType = ItemType.ExtraCoin) : base(num, itemType)
    {
        this.num = num;
    }
}


public class ItemCorePoint : Item
{
    public int num;

    public ItemCorePoint(int num, ItemType itemType = ItemType.CorePoint) : base(itemType)
    {
        this.num = num;
    }
}

public class ItemExtraDays : Item
{
    public int num;

    public ItemExtraDays(int num, ItemType itemType = ItemType.ExtraDays) : base(itemType)
    {
        this.num = num;
    }
}

public class ItemEvent : Item
{
    public int eventID;

    public ItemEvent()
    {
    }

    public ItemEvent(int eventID, ItemType itemType = ItemType.Event) : base(itemType)
    {
        this.eventID = eventID;
    }
}

public class ItemExpansion : Item
{
    public ItemExpansion(ItemType itemType = ItemType.Expansion) : base(itemType)
    {
    }
}

public class ItemMove : Item
{
    public int move;

    public ItemMove()
    {
    }

    public ItemMove(int move, ItemType itemType = ItemType.Move) : base(itemType)
    {
        this.move = move;
    }
}

public class ItemRestore : Item
{
    public ItemRestore(ItemType itemType = ItemType.Restore) : base(itemType)
    {
    }
}

public class ItemRestoreHalf : Item
{
    public ItemRestoreHalf(ItemType itemType = ItemType.RestoreHalf) : base(itemType)
    {
    }
}

public class ItemTreasure : Item
{
    public int treasureID;

    public int count;

    /// <summary>
    /// Cleared by DisableTreasure; while it is false, AddSkill will not create a skill.
    /// </summary>
    public bool activeStatus = true;
    public bool firstAdd = true;


    /// <summary>
    /// Fields marked JsonIgnore are left out of JSON; after loading, AddSkill finds dataTreasure
    /// again from treasureID.
    /// </summary>
    [JsonIgnore] public DataTreasure dataTreasure;

    [JsonIgnore] public TreasureCell treasureCell;

    [JsonIgnore] public TreasureSkill skill;
    [JsonIgnore] public PlayerShipData shipData;

    public ItemTreasure()
    {
    }

    /// <summary>
    /// Both data constructors raise showTreasure with the ID; the parameterless constructor raises
    /// nothing.
    /// </summary>
    public ItemTreasure(int ID, ItemType itemType = ItemType.Treasure) : base(itemType)
    {
        treasureID = ID;
        dataTreasure = DataTreasureManager.Instance().GetDataByID(ID);
        EventCenter.Instance().EventTrigger(EventName.showTreasure, treasureID);
    }

    public ItemTreasure(DataTreasure dataTreasure, ItemType itemType = ItemType.Treasure) : base(itemType)
    {
        treasureID = dataTreasure.ID;
        this.dataTreasure = dataTreasure;
        EventCenter.Instance().EventTrigger(EventName.showTreasure, treasureID);
    }


    /// <summary>
    /// Creates the treasure's effect: the type named by SkillPath is found by reflection, created
    /// as a TreasureSkill and initialised with the data, the current player ship data and this
    /// item. Nothing happens when SkillPath is null or empty or when the treasure is disabled.
    /// </summary>
    public void AddSkill()
    {
        if (dataTreasure == null)
            dataTreasure = DataTreasureManager.Instance().GetDataByID(treasureID);
        if (dataTreasure != null && dataTreasure.SkillPath != null && dataTreasure.SkillPath != "" && activeStatus)
        {
            var type = System.Type.GetType(FilePath.GetNameWithPath(dataTreasure.SkillPath));
            if (type == null)
                Debug.LogError(FilePath.GetNameWithPath(dataTreasure.SkillPath) + " Path is Invalid");
            var a = System.Activator.CreateInstance(type) as TreasureSkill;
            a.Init(dataTreasure, Singleton<ShipDatasManager>.Instance().currentPlayerShipData, this);
            skill = a;
        }
    }

    /// <summary>
    /// Acts only when a skill exists. Its listeners are removed, activeStatus goes false so
    /// AddSkill won't recreate it, and the cell is told to show the disabled state.
    /// </summary>
    public void DisableTreasure()
    {
        if (skill != null)
        {
            skill.RemoveListener();
            skill.RemoveInitListener();
            activeStatus = false;
            if (treasureCell != null)
                treasureCell.OnDisableTreasure(this);
            skill = null;
        }
    }

    /// <summary>
    /// Args is turned into object[] so that each element fills its own placeholder in the
    /// translated Description. For example, Args {3, 5} with the text "Deal {0} damage {1} times"
    /// gives "Deal 3 damage 5 times".
    /// </summary>
    public static string FormatDescription(DataTreasure dataTreasure)
    {
        var strs = ((object[])System.Collections.ArrayList.Adapter(dataTreasure.Args).ToArray(typeof(object)));
        return string.Format(
            LeanLocalization.GetTranslationText(dataTreasure.Description),
            strs);
    }

    /// <summary>
    /// Uses the text already shown in the TextMeshPro component as the format string, then turns
    /// each literal backslash-n pair into a line break.
    /// </summary>
    public static string FormatDescription(TMPro.TextMeshProUGUI text, DataTreasure dataTreasure)
    {
        var strs = ((object[])System.Collections.ArrayList.Adapter(dataTreasure.Args).ToArray(typeof(object)));
        return string.Format(text.text,
            strs).Replace("\\n", "\n");
    }
}

public class ShopItemTreasure : ItemTreasure
{
    public ShopPrice price;

    public ShopItemTreasure()
    {
    }

    public ShopItemTreasure(DataTreasure dataTreasure, ItemType itemType = ItemType.Treasure) : base(dataTreasure,
        itemType)
    {
    }
}

public class ItemUnit : Item
{
    public UnitData unitData;

    public ItemUnit()
    {
    }

    public ItemUnit(UnitData unitData, ItemType itemType = ItemType.ShipUnit) : base(itemType)
    {
        this.unitData = unitData;
    }

    /// <summary>
    /// Builds fresh UnitData from an ID and a level; the DataShipUnit overload does the same with
    /// the record's ID and Lv.
    /// </summary>
    public ItemUnit(int id, int lv, ItemType itemType = ItemType.ShipUnit) : base(itemType)
    {
        unitData = new UnitData(id, lv);
    }

    public ItemUnit(DataShipUnit data, ItemType itemType = ItemType.ShipUnit) : base(itemType)
    {
        unitData = new UnitData(data.ID, data.Lv);
    }

    /// <summary>
    /// After the level rises, inventory views are told to refresh, and itemRefresh carries this
    /// item.
    /// </summary>
    public void LvUp()
    {
        unitData.LvUp();
        EventCenter.Instance().EventTrigger(EventName.refreshInventory);
        EventCenter.Instance().EventTrigger(EventName.itemRefresh, this);
    }
}

public class ShopItemUnit : ItemUnit
{
    public ShopPrice price;

    public ShopItemUnit()
    {
    }

    public ShopItemUnit(UnitData unitData, ItemType itemType = ItemType.ShipUnit) : base(unitData, itemType)
    {
    }
}

public class TreasureChoice : Item
{
    public List<DataTreasure> datas = new List<DataTreasure>();

    /// <summary>
    /// Holds one data record per ID, in the given order with duplicates kept; TalentChoice does the
    /// same with talent data.
    /// </summary>
    public TreasureChoice(List<int> ids, ItemType itemType = ItemType.TreasureChoice) : base(itemType)
    {
        foreach (var id in ids)
        {
            datas.Add(DataTreasureManager.Instance().GetDataByID(id));
        }
    }
}

public class ItemTalent : Item
{
    public DataTalent dataTalent;

    public ItemTalent()
    {
    }

    public ItemTalent(DataTalent dataTalent, ItemType itemType = ItemType.Talent) : base(itemType)
    {
        this.dataTalent = dataTalent;
    }
}

public class TalentChoice : Item
{
    public List<DataTalent> datas = new List<DataTalent>();

    public TalentChoice(List<int> ids, ItemType itemType = ItemType.TalentChoice) : base(itemType)
    {
        foreach (var id in ids)
        {
            datas.Add(DataTalentManager.Instance().GetDataByID(id));
        }
    }
}
