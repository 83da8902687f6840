/*
 * Records a run's progress: bounty event completion flags, offered unit and treasure choices,
 * current event state, difficulty flags unlocked by level, and run statistics. ProcessStatistics
 * subscribes its private handlers to event-center messages and a per-frame update in InitListener.
 * From those it accumulates kills, collected items and treasures, coins, peak power and play time.
 * RemoveListener unsubscribes the same handlers. EnterTimeSave and EnterTimeLoad snapshot and
 * restore gameTime only while ReGameTimeSave is true.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using Utils;

public class BountyEventProcess
{
    public int id;
    public bool finished;

    public BountyEventProcess()
    {
    }

    public BountyEventProcess(int id)
    {
        this.id = id;
        this.finished = false;
    }
}

public class ChoiceProcess
{
    public int baseTimes;
    public List<UnitData> units = new List<UnitData>();
    public List<int> treasures = new List<int>();

    public ChoiceProcess()
    {
    }

    /// <summary>
    /// Each constructor fills only one list; the other keeps the empty list from its field
    /// initializer.
    /// </summary>
    public ChoiceProcess(int times, List<UnitData> units)
    {
        this.baseTimes = times;
        this.units = units;
    }

    public ChoiceProcess(int times, List<int> treasures)
    {
        this.baseTimes = times;
        this.treasures = treasures;
    }
}

public class EventProcess
{
    public int currentOption = -1;
    public int currentEvent;
    public List<string> currentEncounterEventsReplaces;
    public List<ChoiceProcess> choiceProcessList = new List<ChoiceProcess>();
}

public class ProcessAdvance
{
    public int lv;
    public bool advance_hp;
    public bool advance_damage_lv1;
    public bool advance_break;
    public bool advance_hurtInStart;
    public bool advance_shopPriceHigher;
    public bool advance_halfrepair;
    public bool advance_damage_lv2;

    public bool advance_extraboss;

    public ProcessAdvance()
    {
    }

    /// <summary>
    /// The thresholds are cumulative. For example, level 3 sets advance_damage_lv1,
    /// advance_hurtInStart and advance_break. Level 8 or higher sets every flag, and 0 or below
    /// sets none while still storing lv.
    /// </summary>
    public ProcessAdvance(int advanceLV)
    {
        lv = advanceLV;
        if (advanceLV >= 1)
            advance_damage_lv1 = true;
        if (advanceLV >= 2)
            advance_hurtInStart = true;
        if (advanceLV >= 3)
            advance_break = true;
        if (advanceLV >= 4)
            advance_shopPriceHigher = true;
        if (advanceLV >= 5)
            advance_hp = true;
        if (advanceLV >= 6)
            advance_halfrepair = true;
        if (advanceLV >= 7)
            advance_damage_lv2 = true;
        if (advanceLV >= 8)
            advance_extraboss = true;
    }
}

public class ProcessStatistics
{
    public List<int> killEnemyIDs = new List<int>();

    public int normalKill;
    public int eliteKill;
    public int bossKill;

    public int extraExp;

    //进程重开次数
    public int reCount;

    public int addCoin;

    public List<UnitData> unitDatas = new List<UnitData>();

    public List<int> treasures = new List<int>();

    public List<int> treasuresShowed = new List<int>();

    public int maxLinePower;
    public int maxTotalPower;

    public float gameTime;
    public string gamteTimeString;

    /// <summary>
    /// Starts true, so EnterTimeSave and EnterTimeLoad work unless this is cleared.
    /// </summary>
    public bool ReGameTimeSave = true;

    /// <summary>
    /// Holds whole seconds of play time as a float, despite its name; Update uses it only to format
    /// gamteTimeString.
    /// </summary>
    private float timeSpeed;

    private int hour, minute, second;

    /// <summary>
    /// Snapshot written by EnterTimeSave and read back by EnterTimeLoad; it stays 0 until the first
    /// save.
    /// </summary>
    private float enterTimeSave;

    /// <summary>
    /// Registers method groups, so RemoveListener can unsubscribe exactly the same handlers.
    /// </summary>
    public void InitListener()
    {
        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory,VictoryCount);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItem, AddItem);
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.showTreasure, ShowTreasure);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.addCoin, AddCoin);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculate, GetPower);

        Singleton<MonoManager>.Instance().AddUpdateListener(Update);
    }

    public void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, VictoryCount);

        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItem, AddItem);
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.showTreasure, ShowTreasure);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.addCoin, AddCoin);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculate, GetPower);
        Singleton<MonoManager>.Instance().RemoveUpdateListener(Update);
    }

    /// <summary>
    /// Pair with EnterTimeLoad, which rolls gameTime back to this snapshot; both do nothing when
    /// ReGameTimeSave is false.
    /// </summary>
    public void EnterTimeSave()
    {
        if (!ReGameTimeSave)
            return;
        enterTimeSave = gameTime;
    }

    public void EnterTimeLoad()
    {
        if (!ReGameTimeSave)
            return;
        gameTime = enterTimeSave;
    }

    private void Update()
    {
        // The clock advances only while the process status is During; in any other status gameTime
        // and the string stay frozen.
        if (WantedManager.Instance().wantedProcess.processStatus == WantedProcessStatus.During)
        {
            gameTime += Time.deltaTime;

            // The time is read from the statistics object held by the WantedManager singleton's
            // wantedProcess, not from this instance's own field, and truncated to whole seconds.
            // For example, 3725 gives hour 1, minute (3725 - 3600) / 60 = 2, second 5, and the
            // string "01:02:05".
            timeSpeed = (int)Singleton<WantedManager>.Instance().wantedProcess.processStatistics.gameTime;
                    hour = (int)timeSpeed / 3600;
                    minute = ((int)timeSpeed - 3600 * hour) / 60;
                    second = (int)timeSpeed - 3600 * hour - 60 * minute;
                    gamteTimeString = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }
    }

    private void VictoryCount(DataEnemyShip data)
    {
        // Only Nomal, Elite and Boss are counted. The same ID is appended again each time it is
        // beaten, so killEnemyIDs can hold repeats.
        switch ((EnemyType)data.EnemyType)
        {
            case EnemyType.Nomal:
                normalKill++;
                killEnemyIDs.Add(data.ID);
                break;
            case EnemyType.Elite:
                eliteKill++;
                killEnemyIDs.Add(data.ID);
                break;
            case EnemyType.Boss:
                bossKill++;
                killEnemyIDs.Add(data.ID);
                break;
        }
    }

    private void AddItem(UnitData unitData)
    {
        // Unlike treasures, items are not deduplicated; each addItem message appends one entry.
        unitDatas.Add(unitData);
    }

    private void AddTreasure(ItemTreasure itemTreasure)
    {
        // Deduplicates by treasure ID, so collecting the same treasure twice records it once.
        if (!treasures.Contains(itemTreasure.dataTreasure.ID))
        {
            treasures.Add(itemTreasure.dataTreasure.ID);
        }
    }

    private void ShowTreasure(int id)
    {
        if (!treasuresShowed.Contains(id))
        {
            treasuresShowed.Add(id);
        }
    }

    private void AddCoin(int add)
    {
        addCoin += add;
    }

    /// <summary>
    /// Runs on each turnCaculate message. It sums every power line of the player ship and keeps two
    /// running peaks: the best single line and the best total. For example, lines of 3 and 5 give a
    /// total of 8. With no lines the sum is 0, which never raises the peaks because both start at
    /// 0.
    /// </summary>
    private void GetPower()
    {
        int addUp = 0;
        foreach (var item in Singleton<BattleManager>.Instance().playerShip.powerDataLineContainers)
        {
            int addUp1 = item.Value.GetLineTotalPower();
            if (addUp1 > maxLinePower)
            {
                maxLinePower = addUp1;
            }
            addUp += addUp1;
        }
        if (addUp > maxTotalPower)
        {
            maxTotalPower = addUp;
        }
    }
}
