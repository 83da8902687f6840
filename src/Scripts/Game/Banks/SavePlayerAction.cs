/*
 * Counts the player's choices, keyed by the decimal string of an ID. For units and treasures it
 * counts how often each was picked and how often it was passed over. For events it counts picks
 * per option. Each method creates the dictionary entry on first use and then increments it.
 */
using System.Collections.Generic;
using UnityEngine;

//单位选择统计
public class PlayerUnitActionSelectRate
{
    public int selectTimes;
    public int notSelectTimes;
}

//宝物选择统计
public class PlayerTreasureActionSelectRate
{
    public int selectTimes;
    public int notSelectTimes;
}

//事件选项统计
public class PlayerEventActionSelectRate
{
    public List<int> options = new List<int>();
}

//玩家选择记录
public class SavePlayerAction
{
    /// <summary>
    /// Keys are ID strings, so unit id 12 is stored under "12".
    /// </summary>
    public Dictionary<string, PlayerUnitActionSelectRate> unitSelectAction = new Dictionary<string, PlayerUnitActionSelectRate>();
    public Dictionary<string, PlayerTreasureActionSelectRate> treasureSelectAction = new Dictionary<string, PlayerTreasureActionSelectRate>();
    public Dictionary<string, PlayerEventActionSelectRate> eventSelectAction = new Dictionary<string, PlayerEventActionSelectRate>();


    public void SelectUnit(UnitData unitData)
    {
        string key = unitData.id.ToString();
        if (!unitSelectAction.ContainsKey(key))
        {
            unitSelectAction.Add(key, new PlayerUnitActionSelectRate());
        }
        unitSelectAction[key].selectTimes += 1;
    }

    public void NotSelectUnit(UnitData unitData)
    {
        string key = unitData.id.ToString();
        if (!unitSelectAction.ContainsKey(key))
        {
            unitSelectAction.Add(key, new PlayerUnitActionSelectRate());
        }
        unitSelectAction[key].notSelectTimes += 1;
    }

    public void SelectTreasure(int treasureID)
    {
        string key = treasureID.ToString();
        if (!treasureSelectAction.ContainsKey(key))
        {
            treasureSelectAction.Add(key, new PlayerTreasureActionSelectRate());
        }
        treasureSelectAction[key].selectTimes += 1;
    }

    public void NotSelectTreasure(int treasureID)
    {
        string key = treasureID.ToString();
        if (!treasureSelectAction.ContainsKey(key))
        {
            treasureSelectAction.Add(key, new PlayerTreasureActionSelectRate());
        }
        treasureSelectAction[key].notSelectTimes += 1;
    }

    //只有一个选项的事件不记录
    public void SelectEventOption(EncounterEvent encounterEvent, Option option)
    {
        // Events with zero or one option are never recorded.
        if (encounterEvent.options.Count <= 1)
        {
            return;
        }
        string key = encounterEvent.ID.ToString();
        if (!eventSelectAction.ContainsKey(key))
        {
            eventSelectAction.Add(key, new PlayerEventActionSelectRate());
        }
        List<int> options = eventSelectAction[key].options;
        //选项数量不足时补齐
        while (options.Count < encounterEvent.options.Count)
        {
            options.Add(0);
        }
        // option.order is used as a zero-based index. For example, order 2 in a three-option event
        // increments the third count. An order at or beyond the option count throws
        // ArgumentOutOfRangeException.
        options[option.order] += 1;
    }
}
