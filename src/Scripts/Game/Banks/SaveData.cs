/*
 * Stores the player's progress per save slot and keeps it in step with the static ship and pilot
 * tables. SaveDataPack holds the slots and points at the current one. Each SaveData keeps account
 * experience and level, plus per-ship and per-pilot records, treasures, statistics, achievements
 * and tutorials. OnLoad adds records for newly released ships and pilots, drops pilot records
 * whose ID no longer exists, and then gives every ship record a statistics entry. Account and ship
 * experience both roll over into levels until a cap. Difficulty values are clamped to
 * Define.difficultyLimit whenever they are set.
 */
using System;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using LitJson;
using LitJson.Extensions;
using UnityEngine.Events;
using Lean.Localization;

public class SaveDataPack
{
    /// <summary>
    /// Indexed by slot number; Init appends three null entries so that indices 0 to 2 exist before
    /// any SaveData is created.
    /// </summary>
    public List<SaveData> saveDatas = new List<SaveData>();
    /// <summary>
    /// GetCurrentData returns null while this slot still holds Init's null, and throws if the index
    /// is outside saveDatas.
    /// </summary>
    public int currentSaveData;



    public void Init()
    {
        saveDatas.Add(null);
        saveDatas.Add(null);
        saveDatas.Add(null);
    }

    public SaveData GetCurrentData()
    {
        return saveDatas[currentSaveData];
    }


}



public class SaveData
{
    //读写卡槽
    public int slot;
    //读存档用昵称
    public string playerName;
    //游戏时间
    public int playTime_H;
    public int playTime_M;
    public int playTime_S;
    //账号经验和等级，经验满了自动升级
    public int exp;
    public int totalLV;
    //持久性数值：飞机信息（解锁/等级/经验）
    public List<SaveDataShip> saveDataShips = new List<SaveDataShip>();
    //持久性数值：飞行员信息（解锁/全量攻略/挑战记录）
    public List<SaveDataPilot> saveDataPilots = new List<SaveDataPilot>();
    //持久性数值：已解锁宝物
    public List<int> treasuresAdded = new List<int>();
    //持久性数值：账号统计数据
    public List<StatisticData> statisticDatas = new List<StatisticData>();
    //账号统计成就状态
    public List<AchievementData> achievementDatas = new List<AchievementData>();
    //教程
    public List<Tutorial> tutorials = new List<Tutorial>();
    public int roll = 5;
    //过期版本
    public int deleteVer = 1;
    //删除版本
    public int forceDeleteVer = 10;


    /// <summary>
    /// Unlike the two-argument constructor, this one does not call OnLoad, so whoever fills the
    /// fields must call OnLoad to pick up ships and pilots added to the static data.
    /// </summary>
    public SaveData() { }


    /// <summary>
    /// On a new save the lists start empty, so OnLoad creates a record for every in-game ship and
    /// pilot, plus one statistics entry per ship.
    /// </summary>
    public SaveData(int slot, string playerName)
    {
        this.slot = slot;
        this.playerName = playerName;
        OnLoad();
    }

    /// <summary>
    /// The ship check must run before the statistics check, because the statistics check builds its
    /// entries from saveDataShips.
    /// </summary>
    public void OnLoad()
    {
        OnInitAndLoadCheckShipData();
        OnInitAndLoadCheckPilotData();
        OnInitAndLoadCheckStatisticData();
    }

    /// <summary>
    /// Negative amounts are not floored. Example, taking Define.expLimit as 100 and the level two
    /// or more below the cap: adding 250 to an exp of 0 gives two level-ups, and exp ends at 50.
    /// </summary>
    public void AddExp(int add)
    {
        exp += add;
        Check();
    }

    /// <summary>
    /// Recursion removes one expLimit per level until exp is below the limit or the cap is reached.
    /// At exactly lvLimit, exp is pinned to expLimit, so leftover experience is lost.
    /// </summary>
    private void Check()
    {
        if (exp >= Define.expLimit && totalLV < Define.lvLimit)
        {
            exp -= Define.expLimit;
            LvUp();
            Check();
        }
        else if (totalLV == Define.lvLimit)
        {
            exp = Define.expLimit;
        }
    }

    /// <summary>
    /// Check only calls this below the cap, so the else branch only clamps when the method is
    /// reached in some other way.
    /// </summary>
    private void LvUp()
    {
        if (totalLV < Define.lvLimit)
        {
            totalLV += 1;
        }
        else
        {
            exp = Define.expLimit;
            totalLV = Define.lvLimit;
        }
    }

    //静态数据没有跟新时检测跟新
    public void OnInitAndLoadCheckStatisticData()
    {
        //准备记录读取进度的列表
        List<int> dataShipIDs = new List<int>();
        //将每条船数据的ID加入列表
        foreach (SaveDataShip saveDataShip in saveDataShips)
        {
            // Statistics are matched to ships by comparing StatisticData.pro against these ship
            // IDs.
            dataShipIDs.Add(saveDataShip.shipID);
        }
        //然后挨个看
        foreach (StatisticData statisticData in statisticDatas)
        {
            //有这船数据就移除
            if (dataShipIDs.Contains(statisticData.pro))
            {
                // Remove drops one occurrence. Example: with ships 1, 2 and 7 and statistics only
                // for 2, new entries are appended for 1 and 7.
                dataShipIDs.Remove(statisticData.pro);
            }
        }
        //剩余的是没有统计数据
        for (int i = 0; i < dataShipIDs.Count; i++)
        {
            //统计数据补上
            statisticDatas.Add(new StatisticData(dataShipIDs[i]));
        }
    }

    //静态数据没有跟新时检测跟新
    public void OnInitAndLoadCheckShipData()
    {
        //静态数据里读取所有游戏中正式发布的飞机
        List<DataShip> dataShips = DataShipManager.Instance().GetDataListByInGame(true);
        //记录读取进度
        List<int> shipIDs = new List<int>();
        //将每架飞机的ID放到读取列表中去
        foreach (SaveDataShip saveDataShip in saveDataShips)
        {
            // Gathers the IDs that already have a record, so that existing progress is never
            // replaced.
            shipIDs.Add(saveDataShip.shipID);
        }
        //准备待读取飞机记录的ID列表
        List<SaveDataShip> saveDataShipNews = new List<SaveDataShip>();
        //挨个看静态数据里每架飞机，没有读取到进度里的话就放到待加载列表
        foreach (DataShip dataShip in dataShips)
        {
            // Only in-game ships with no record get one. Records of ships that are no longer in
            // game are left in place.
            if (shipIDs.Contains(dataShip.ID) == false)
            {
                // Ship 7 is the only ship created unlocked; every other newly added ship starts
                // locked.
                if (dataShip.ID == 7)
                {
                    saveDataShipNews.Add(new SaveDataShip(dataShip.ID, true));
                }
                else
                {
                    saveDataShipNews.Add(new SaveDataShip(dataShip.ID, false));
                }

            }
        }
        //添加飞机进度
        foreach (SaveDataShip saveDataShipNew in saveDataShipNews)
        {
            // New records are appended after the scan, so existing records keep their order and
            // their progress.
            saveDataShips.Add(saveDataShipNew);
        }
    }

    //静态数据没有跟新时检测跟新
    public void OnInitAndLoadCheckPilotData()
    {
        //静态数据里读取所有游戏中正式发布的飞行员
        List<DataPilot> dataPilots = DataPilotManager.Instance().GetDataListByInGame(true);
        //记录读取进度
        List<int> pilotIDs = new List<int>();
        //将每名飞行员的ID放到读取列表中去
        foreach (SaveDataPilot saveDataPilot in saveDataPilots)
        {
            pilotIDs.Add(saveDataPilot.ID);
        }
        //准备待读取飞行员记录的列表
        List<SaveDataPilot> saveDataPilotNews = new List<SaveDataPilot>();
        //挨个看静态数据里每名飞行员，没有读取到进度里的话就放到待加载列表
        foreach (DataPilot dataPilot in dataPilots)
        {
            if (pilotIDs.Contains(dataPilot.ID) == false)
            {
                // New pilot records start locked, overriding the field default of true, until
                // Pilot.UnlockByLv or other code unlocks them.
                saveDataPilotNews.Add(new SaveDataPilot(dataPilot.ID, false));
            }
        }
        //添加飞行员进度
        foreach (SaveDataPilot saveDataPilotNew in saveDataPilotNews)
        {
            saveDataPilots.Add(saveDataPilotNew);
        }
        // The list is reused to collect stale records for removal.
        saveDataPilotNews.Clear();
        //检查修改后的ID是否干净，不干净删掉
        foreach (SaveDataPilot saveDataPilot in saveDataPilots)
        {
            // A record is dropped only when GetDataByID finds no static entry. A pilot that exists
            // but is not in game keeps its record.
            if (DataPilotManager.Instance().GetDataByID(saveDataPilot.ID) == null)
            {
                // Stale records are removed after the loop, because removing from a List while
                // iterating it with foreach throws InvalidOperationException.
                saveDataPilotNews.Add(saveDataPilot);
            }
        }
        if (saveDataPilotNews.Count > 0)
        {
            foreach (SaveDataPilot saveDataPilotNew in saveDataPilotNews)
            {
                saveDataPilots.Remove(saveDataPilotNew);
            }
        }
    }

    /// <summary>
    /// Linear scan that returns the first record with a matching shipID, or null if none matches.
    /// </summary>
    public SaveDataShip GetSaveDataShip(int shipID)
    {
        foreach (SaveDataShip saveDataShip in saveDataShips)
        {
            if (saveDataShip.shipID == shipID)
            {
                return saveDataShip;
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup as GetSaveDataShip, matched on the pilot ID.
    /// </summary>
    public SaveDataPilot GetSaveDataPilot(int pilotID)
    {
        foreach (SaveDataPilot saveDataPilot in saveDataPilots)
        {
            if (saveDataPilot.ID == pilotID)
            {
                return saveDataPilot;
            }
        }
        return null;
    }
}



public class SaveDataPilot
{
    //飞行员数据ID
    public int ID;
    //飞行员通过次数
    public int succTimes;
    //飞行员通过的最高难度
    [JsonIgnore]
    private int difficultySucc_ = -1;
    /// <summary>
    /// Values above difficultyLimit are stored as the limit. Lower values, including the default -1
    /// meaning nothing cleared, are kept as given.
    /// </summary>
    public int difficultySucc
    {
        get { return difficultySucc_; }
        set 
        {
            if (value > Define.difficultyLimit)
            {
                difficultySucc_ = Define.difficultyLimit;
            }
            else
            {
                difficultySucc_ = value;
            }
        }
    }
    //飞行员是否解锁
    public bool unlock = true;


    public SaveDataPilot() { }

    public SaveDataPilot(int ID, bool unlock)
    {
        this.ID = ID;
        this.unlock = unlock;
    }

}



public class SaveDataShip
{
    //是否解锁
    public bool unlock;
    //数据ID 船信息
    public int shipID;
    //经验等级
    public int lv;
    //经验值
    public int exp;

    //已解锁难度
    [JsonIgnore]
    private int difficulty_;
    /// <summary>
    /// Clamps only from above. For example, setting limit+3 stores the limit, while negative values
    /// pass through unchanged.
    /// </summary>
    public int difficulty
    {
        get { return difficulty_; }
        set
        {
            if (value > Define.difficultyLimit)
            {
                difficulty_ = Define.difficultyLimit;
            }
            else
            {
                difficulty_ = value;
            }
        }
    }
    //手动选择的难度
    public int selectHandlyDifficulty;
    //随机飞行员
    public List<Pilot> pilots = new List<Pilot>();
    //当前飞行员
    public Pilot currentPilot;

    public UnitData unitDataForBountyEventSaveAndLoad;



    public SaveDataShip() { }

    /// <summary>
    /// lv, exp and difficulty start at 0.
    /// </summary>
    public SaveDataShip(int shipID, bool unlock)
    {
        this.shipID = shipID;
        this.unlock = unlock;
    }

    //经验逻辑
    public void AddExp(int add)
    {
        // Same rollover as the account experience in SaveData, but capped at Define.shiplvLimit
        // instead of lvLimit.
        exp += add;
        Check();
    }

    private void Check()
    {
        // Each call removes one expLimit and gains one level. Once lv equals shiplvLimit, exp is
        // pinned to expLimit.
        if (exp >= Define.expLimit && lv < Define.shiplvLimit)
        {
            exp -= Define.expLimit;
            LvUp();
            Check();
        }
        else if(lv == Define.shiplvLimit)
        {
            exp = Define.expLimit;
        }
    }

    private void LvUp()
    {
        if (lv < Define.shiplvLimit)
        {
            lv += 1;
        }
        else
        {
            exp = Define.expLimit;
            lv = Define.shiplvLimit;
        }
    }

    /// <summary>
    /// Raises the difficulty by one step and moves the manual selection to it. At the limit,
    /// neither value changes.
    /// </summary>
    public void DifficultyUp()
    {
        if(difficulty < Define.difficultyLimit)
        {
            difficulty += 1;
            selectHandlyDifficulty = difficulty;
        }
    }



}


public class Talent
{
    //ID
    public int id;
    //第几次挑战
    public int count;
    //达到一定次数之后触发
    public int countLimit;
    //触发
    public bool trigger;


    public Talent() { }
    public Talent(int id) { this.id = id; }
}

public class Pilot
{
    /// <summary>
    /// 飞行员ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 随机种子
    /// </summary>
    public int seed;
    /// <summary>
    /// 随机天赋
    /// </summary>
    public List<int> randomTalentIDs = new List<int>();


    public Pilot()
    { 

    }

    /// <summary>
    /// The list reference is stored as passed, so later changes the caller makes to that list show
    /// up in this pilot.
    /// </summary>
    public Pilot(int ID, List<int> randomTalentIDs, int seed)
    {
        this.ID = ID;
        this.randomTalentIDs = randomTalentIDs;
        this.seed = seed;
    }
    //按等级解锁飞行员
    public static List<DataPilot> UnlockByLv()
    {
        List<DataPilot> result = new List<DataPilot>();
        // The level threshold comes from SaveManager.GetSaveShipDataTotalLV, not from
        // SaveData.totalLV.
        int totalLV = SaveManager.Instance().GetSaveShipDataTotalLV();
        // Works on the current slot's records directly, so unlocks change the live save data.
        foreach (var saveDataPilot in SaveManager.Instance().saveDataPack.GetCurrentData().saveDataPilots)
        {
            if (saveDataPilot.unlock == false)
            {
                // Locked records with no static data are skipped rather than unlocked.
                DataPilot dataPilot = DataPilotManager.Instance().GetDataByID(saveDataPilot.ID);
                if(dataPilot != null)
                {
                    // Example: a pilot with UnlockLv 3 unlocks once the total level is 3 or more.
                    if(dataPilot.UnlockLv <= totalLV)
                    {
                        // Only pilots unlocked during this call go into the result, so a repeat
                        // call does not report them again.
                        saveDataPilot.unlock = true;
                        result.Add(dataPilot);
                    }
                }
            }
        }
        return result;
    }
}
