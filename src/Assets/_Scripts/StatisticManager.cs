/*
 * Keeps player statistics, one record per pro value. StatisticData stores counters and records,
 * with play time and fastest time held as hour, minute and second triples through the UtilsClass
 * time helpers. StatisticManager takes its list of records from the current save data and finds
 * the record for a pro. It then applies time updates, or runs caller-supplied actions to change
 * counters. Lookups find nothing until the list is loaded through SetCurrentDatas or
 * GetCurrentDatas.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class StatisticData
{
    public int pro;
    public int playTime_H;
    public int playTime_M;
    public int playTime_S;
    public int fastestTime_H;
    public int fastestTime_M;
    /// <summary>
    /// A value of -1 marks that no fastest time has been recorded; GetFastTime shows N/A and
    /// SetFastTime stores the first time it gets.
    /// </summary>
    public int fastestTime_S = -1;
    public int totalWin;
    public int totalLose;
    public int bossCount;
    public int enemyCount;
    public int maxLineTotal;
    public int maxRoundTotal;
    
    public int totalRe;
    public int totalCoin;
    public int totalTreasure;
    public int totalUnit;
    public int currentWinStreakCount;
    public int winningStreak;
    public int bossFightWinFirstTimeCount;
    public int rerollTimes;
    public StatisticData()
    {
        
    }
    public StatisticData(int pro)
    {
        this.pro = pro;
    }

    public void AddPlayTime(float addTime)
    {
        UtilsClass.TimeAdd(ref playTime_H, ref playTime_M, ref playTime_S, addTime);
    }

    public string GetPlayTime()
    {
        return UtilsClass.TimeToString(playTime_H, playTime_M, playTime_S);
    }
    
    public void SetFastTime(float gameTime)
    {
        if (fastestTime_S == -1)
        {
            UtilsClass.TimeSet(ref fastestTime_H ,ref fastestTime_M, ref fastestTime_S ,gameTime);
        }
        else
        {
            // Replaces the record only when the new time is strictly faster; for example, a stored
            // 0:10:00 (600 seconds) is replaced by 550 but kept against 600.
            if (UtilsClass.GetTimeToSecond(fastestTime_H, fastestTime_M, fastestTime_S) > gameTime)
            {
                UtilsClass.TimeSet(ref fastestTime_H ,ref fastestTime_M, ref fastestTime_S ,gameTime);
            }
        }
    }

    public string GetFastTime()
    {
        if (fastestTime_S == -1)
        {
            return "N/A";
        }
        return UtilsClass.TimeToString(fastestTime_H, fastestTime_M, fastestTime_S);
    }

    public void CompareMaxLineTotal(int total)
    {
        if (total > maxLineTotal)
        {
            maxLineTotal = total;
        }
    }

    public void CompareMaxRoundTotal(int total)
    {
        if (total > maxRoundTotal)
        {
            maxRoundTotal = total;
        }
    }

    /// <summary>
    /// A win raises the current streak and lifts the best streak when it reaches it; a loss resets
    /// only the current streak. For example, three wins, a loss, then two wins leave a best of 3
    /// and a current streak of 2.
    /// </summary>
    public void SetWinStrikCount(bool win)
    {
        if (win)
        {
            currentWinStreakCount++;
            if (currentWinStreakCount >= winningStreak)
            {
                winningStreak = currentWinStreakCount;
            }
        }
        else
        {
            currentWinStreakCount = 0;
        }
    }
}
public class StatisticManager : Singleton<StatisticManager>
{
    private List<StatisticData> statisticDatas;

    public void SetCurrentDatas()
    {
        // Keeps a reference to the list in the save data, so changes to records land in that save
        // data.
        statisticDatas = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().statisticDatas;
    }
    /// <summary>
    /// Loads the list on first use if it has not been set yet.
    /// </summary>
    public List<StatisticData> GetCurrentDatas()
    {
        if (statisticDatas == null)
        {
            SetCurrentDatas();
        }
        return statisticDatas;
    }


    public void AddListener()
    {
        RemoveListener();
    }

    public void RemoveListener()
    {

    }

    /// <summary>
    /// Unlike GetCurrentDatas this does not load the list, so it returns null until a load happens;
    /// if several records share a pro, the first one wins.
    /// </summary>
    public StatisticData GetDataByPro(int pro)
    {
        if (statisticDatas == null)
        {
            return null;
        }
        foreach (var item in statisticDatas)
        {
            if (item.pro == pro)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Play time is always added, but the fastest time is only considered on a win.
    /// </summary>
    public void AddPlayTimeAndSetFastTime(int pro, float time, bool win)
    {
        var staData = GetDataByPro(pro);
        if (staData == null)
        {
            return;
        }
        
        staData.AddPlayTime(time);
        if (win)
        {
            staData.SetFastTime(time);
        }
    }

    /// <summary>
    /// The action runs only when a record exists for this pro, so a missing record silently does
    /// nothing.
    /// </summary>
    public void AddCount(int pro, System.Action<StatisticData> action)
    {
        var staData = GetDataByPro(pro);
        if (staData == null)
        {
            return;
        }
        
        action.Invoke(staData);
    }
    
    /// <summary>
    /// Reads the field directly without loading it, so the list must be loaded first; null entries
    /// are skipped.
    /// </summary>
    public void AddCountAll(System.Action<StatisticData> action)
    {
        foreach (var item in statisticDatas)
        {
            if (item != null)
            {
                action.Invoke(item);
            }
        }
    }
}
