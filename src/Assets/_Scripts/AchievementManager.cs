/*
 * Tracks achievement progress as counters and reports when a counter completes.
 * InitAchievementData must run first: it adds an entry for each configured achievement missing
 * from the save and then adopts that same list, so later increments write straight into the save
 * data. AddListener routes game events into AddCount. AddCount clamps the count at the
 * achievement's limit. On the call that reaches the limit, it shows a tip, saves permanent data
 * and, when Steam is initialized, sets and stores the Steam achievement. CheckSteamWithLocalDatas
 * pushes achievements already done locally to Steam.
 */
using System.Collections.Generic;
using Lean.Localization;
using Steamworks;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 成就：累计次数达到CountLimit即完成；Steam可用时同步到Steam
/// 10001 通关，11001 看完制作名单，12001 战斗胜利，13001 获得宝物，14001 历史Boss战全胜，15001 重新招募驾驶员
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
    /// <summary>
    /// Replaced by the caller's list in InitAchievementData; until then AddCount finds nothing and
    /// does nothing.
    /// </summary>
    private List<AchievementData> achievementDatas = new List<AchievementData>();

    /// <summary>
    /// 补全存档中缺少的成就，并作为当前存档的成就
    /// </summary>
    public void InitAchievementData(ref List<AchievementData> datas)
    {
        if (datas == null)
        {
            // A save with no achievement list gets a fresh one, and the new list is passed back
            // through ref.
            datas = new List<AchievementData>();
        }
        foreach (DataAchievement data in DataAchievementManager.Instance().GetDataList())
        {
            // Matches by ID, so entries already in the save keep their counts and only missing IDs
            // are added with count 0.
            if (!datas.Exists(item => item.id == data.ID))
            {
                datas.Add(new AchievementData(data.ID));
            }
        }
        // Stores the caller's list itself, so counts changed here are what the save holds.
        achievementDatas = datas;
    }

    public void AddListener()
    {
        // Existing registrations are removed before adding, so calling AddListener again does not
        // add the handlers a second time.
        RemoveListener();
        Singleton<EventCenter>.Instance().AddEventListener<WantedProcessStatus>(EventName.processOver, OnProcessOver);
        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, OnBattleVictory);
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, OnAddTreasure);
    }

    public void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<WantedProcessStatus>(EventName.processOver, OnProcessOver);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, OnBattleVictory);
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, OnAddTreasure);
    }

    private void OnProcessOver(WantedProcessStatus status)
    {
        if (status == WantedProcessStatus.Win)
        {
            AddCount(10001, 1);
        }
    }

    private void OnBattleVictory(DataEnemyShip dataEnemyShip)
    {
        AddCount(12001, 1);
    }

    private void OnAddTreasure(ItemTreasure itemTreasure)
    {
        AddCount(13001, 1);
    }

    public void AddCount(int achievementID, int add)
    {
        AchievementData data = achievementDatas.Find(item => item.id == achievementID);
        // IDs with no entry in the list, and achievements already done, are ignored, so the tip,
        // save and Steam calls happen only on the call that crosses the limit.
        if (data == null || data.IsDone())
        {
            return;
        }

        // Example: count 2, add 5, CountLimit 3 gives count 3 and IsDone becomes true; the count
        // never goes past the limit.
        data.count = Mathf.Min(data.count + add, data.GetData().CountLimit);
        if (data.IsDone())
        {
            Singleton<UIManager>.Instance().ShowTips(true, LeanLocalization.GetTranslationText("Achievement/Done"), data.GetName());
            // Permanent data is saved as soon as an achievement completes, not at the next regular
            // save.
            Singleton<SaveManager>.Instance().SavePermanentData();
            if (SteamManager.Initialized)
            {
                SteamUserStats.SetAchievement(data.id.ToString());
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// 本地已完成的成就补到Steam上
    /// </summary>
    public void CheckSteamWithLocalDatas()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        foreach (AchievementData data in achievementDatas)
        {
            // Saved entries whose ID has no configuration data are skipped; StoreStats is called
            // once after all achievements are set.
            if (data.GetData() != null && data.IsDone())
            {
                SteamUserStats.SetAchievement(data.id.ToString());
            }
        }
        SteamUserStats.StoreStats();
    }
}
