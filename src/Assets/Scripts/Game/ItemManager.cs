/*
 * Keeps the player's bag as three unit lists kept in step, itemUnits with every unit split by
 * database Type into itemCannons (Type 1) and itemSupports (any other Type), plus a separate
 * treasure list. Adding and removing update all three unit lists together and raise inventory
 * events for the UI such as ItemCell. ToItem and ToCell move units between bag and ship cells
 * without the pickup sound or the addItem and removeItem events that AddItem and RemoveItem raise.
 * Treasures attach a skill when added and detach its listeners when removed.
 */
using Tool.Database;
using System.Collections.Generic;
using UnityEngine;
using Febucci.UI;

public class ItemManager : Singleton<ItemManager>
{
    public List<ItemUnit> itemUnits = new();
    public List<ItemUnit> itemCannons = new();
    public List<ItemUnit> itemSupports = new();
    public List<ItemTreasure> treasures = new();

    /// <summary>
    /// Each AddItem overload wraps its input in a new ShipUnit ItemUnit and passes it to
    /// AddItem(ItemUnit); null input adds nothing.
    /// </summary>
    public void AddItem(Tool.Database.DataShipUnit dataShipUnit)
    {
        if (dataShipUnit != null)
        {
            AddItem(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        }
    }

    public void AddItem(UnitData unitData)
    {
        if (unitData != null)
        {
            AddItem(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public void AddItem(int unitID,int unitLv)
    {
        // An id and level with no database row add nothing.
        Tool.Database.DataShipUnit data = UnitData.GetDataShipUnit(unitID, unitLv);
        if(data != null)
        {
            AddItem(new ItemUnit(data,ItemType.ShipUnit));
        }
    }

    public void AddItem(ItemUnit itemUnit)
    {
        if(itemUnit != null)
        {
            itemUnits.Add(itemUnit);
            // Each added unit goes into exactly one of the two type lists.
            if(itemUnit.unitData.GetData().Type == 1)
            {
                itemCannons.Add(itemUnit);
            }
            else
            {
                itemSupports.Add(itemUnit);
            }
            // addItem carries the unit data, itemRefresh the new ItemUnit itself.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.addItem, itemUnit.unitData);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.itemRefresh, itemUnit);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "GetUnit");
        }
    }

    //换回背包用的
    public void ToItem(UnitData unitData)
    {
        if (unitData != null)
        {
            // Always builds a new ItemUnit, so the bag entry is a different object from any
            // earlier entry for the same unit.
            ItemUnit itemUnit = new ItemUnit(unitData, ItemType.ShipUnit);
            itemUnits.Add(itemUnit);
            if (itemUnit.unitData.GetData().Type == 1)
            {
                itemCannons.Add(itemUnit);
            }
            else
            {
                itemSupports.Add(itemUnit);
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.itemRefresh, itemUnit);
        }
    }

    //返回true表示背包里有该物品，返回false列表没有该物品、不需要刷新
    public bool ToCell(ItemUnit itemUnit)
    {
        if (itemUnit == null)
        {
            return false;
        }
        // Removes the entry from itemUnits and its type list, raising only refreshInventory.
        if (itemUnits.Contains(itemUnit))
        {
            itemUnits.Remove(itemUnit);
            if (itemUnit.unitData.GetData().Type == 1)
            {
                itemCannons.Remove(itemUnit);
            }
            else
            {
                itemSupports.Remove(itemUnit);
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
            return true;
        }
        return false;
    }

    public bool RemoveItem(ItemUnit itemUnit)
    {
        // Same removal as ToCell, but it also raises removeItem with the unit data.
        if (itemUnits.Contains(itemUnit))
        {
            itemUnits.Remove(itemUnit);
            if (itemUnit.unitData.GetData().Type == 1)
            {
                itemCannons.Remove(itemUnit);
            }
            else
            {
                itemSupports.Remove(itemUnit);
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.removeItem, itemUnit.unitData);
            return true;
        }
        return false;
    }

    public void RemoveAllItems()
    {
        // Iterates a copy because RemoveItem changes itemUnits, which a foreach over that list
        // would not allow.
        List<ItemUnit> removeList = new List<ItemUnit>();
        foreach(ItemUnit item in itemUnits)
        {
            removeList.Add(item);
        }
        foreach(ItemUnit item in removeList)
        {
            RemoveItem(item);
        }
        // The Clear calls make sure all three lists end empty.
        itemUnits.Clear();
        itemCannons.Clear();
        itemSupports.Clear();
    }

    public bool RemoveItem(UnitData data)
    {
        ItemUnit itemUnit = null;
        // Takes the first entry whose unitData matches; only that one is removed.
        foreach(ItemUnit i in itemUnits)
        {
            if (i.unitData == data)
            {
                itemUnit = i;
                break;
            }
        }
        if (itemUnit != null)
        {
            itemUnits.Remove(itemUnit);
            if (itemUnit.unitData.GetData().Type == 1)
            {
                itemCannons.Remove(itemUnit);
            }
            else
            {
                itemSupports.Remove(itemUnit);
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.removeItem, itemUnit.unitData);
            return true;
        }
        return false;
    }

    public void ClearItem()
    {
        // Empties the unit lists without raising any events, unlike RemoveAllItems.
        itemUnits.Clear();
        itemCannons.Clear();
        itemSupports.Clear();
    }

    public void AddTreasure(Tool.Database.DataTreasure dataTreasure, int num = 1)
    {
        if (dataTreasure != null)
        {
            AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public void AddTreasure(int id)
    {
        // An id with no database row adds nothing.
        DataTreasure dataTreasure = DataTreasureManager.Instance().GetDataByID(id);
        if (dataTreasure != null)
        {
            AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public void AddTreasure(ItemTreasure treasure)
    {
        if (treasure != null)
        {
            // The skill is attached before the treasure joins the list and addTreasure is raised.
            treasure.AddSkill();
            treasures.Add(treasure);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.addTreasure, treasure);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "GetTreasure");
        }
    }

    public void RemoveTreasure(ItemTreasure treasure)
    {
        if (treasures.Contains(treasure))
        {
            // Both skill listener sets are removed before the treasure leaves the list;
            // removeTreasure carries the database row, not the ItemTreasure.
            if (treasure.skill != null)
            {
                treasure.skill.RemoveInitListener();
                treasure.skill.RemoveListener();
            }
            treasures.Remove(treasure);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.removeTreasure, treasure.dataTreasure);
        }
    }

    public void RemoveTreasure(Tool.Database.DataTreasure data)
    {
        ItemTreasure treasure = null;
        // Takes the first treasure with this database row; with duplicates only one is removed.
        foreach(ItemTreasure t in treasures)
        {
            if(t.dataTreasure == data)
            {
                treasure = t;
                break;
            }
        }
        if (treasure != null)
        {
            if (treasure.skill != null)
            {
                treasure.skill.RemoveInitListener();
                treasure.skill.RemoveListener();
            }
            treasures.Remove(treasure);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.removeTreasure, treasure.dataTreasure);
        }
    }

    public void ClearTreasure()
    {
        // Detaches every skill's listeners, then empties the list without raising removeTreasure.
        foreach (ItemTreasure item in treasures)
        {
            if(item.skill != null)
            {
                item.skill.RemoveInitListener();
                item.skill.RemoveListener();
            }
        }
        treasures.Clear();
    }
}
