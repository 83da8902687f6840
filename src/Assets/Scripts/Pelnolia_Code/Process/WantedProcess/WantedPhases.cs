/*
 * Tracks progress through a two-level sequence of phase numbers: an outer list of big phases, each
 * holding small phases, with a cursor (currentBigPhase, currentSmallPhase) that AddCurrentPhase
 * moves forward. InitPhase must run first, since every query indexes phases at the cursor.
 * InitEnemyIDs then builds enemyIDs in the same shape, drawing one enemy per small phase from a
 * pool that it shrinks. The counting helpers walk all cells in row order through
 * PhaseIndexForeachAction, turning the cursor into a flat position or a progress string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Utils;

public class WantedPhases
{
    /// <summary>
    /// Index into phases; after AddCurrentPhase passes the last big phase it equals phases.Count.
    /// </summary>
    public int currentBigPhase;
    
    public int currentSmallPhase;
    
    /// <summary>
    /// Each inner list holds the phase numbers of one big phase, which RandomEnemyID looks up
    /// through DataRewardManager.GetDataByPhase.
    /// </summary>
    public List<List<int>> phases = new List<List<int>>();
    
    /// <summary>
    /// Parallel to phases: enemyIDs[i][j] is the enemy drawn for phases[i][j], or -1 when no pooled
    /// enemy matched.
    /// </summary>
    public List<List<int>> enemyIDs = new List<List<int>>();
    
    public List<string> bigPhaseName = new List<string>();
    
    public string bannerIconHoverTips;
    
    public List<string> bigbannerPhaseIconPath = new List<string>();
    
    public List<string> promoteIcon = new List<string>();

    public void InitPhase(params List<int>[] singleSmallPhases)
    {
        // Resets the cursor to the first cell but does not rebuild enemyIDs, so InitEnemyIDs must
        // follow for the two lists to line up.
        phases = singleSmallPhases.ToList();
        currentBigPhase = 0;
        currentSmallPhase = 0;
    }

    public void InitPhaseName(params string[] bigPhaseName)
    {
        this.bigPhaseName = bigPhaseName.ToList();
    }
    
    public void InitBannerPhaseIcon(string bannerIconHoverTips, params string[] bigPhaseIconPath)
    {
        this.bannerIconHoverTips = bannerIconHoverTips;
        bigbannerPhaseIconPath = bigPhaseIconPath.ToList();
    }
    
    public void InitPromotePhaseIcon(params string[] promoteIcon)
    {
        this.promoteIcon = promoteIcon.ToList();
    }
    
    public void InitEnemyIDs(List<int> enemyPool)
    {
        // The per-big-phase callback runs before that phase's small-phase loop, so enemyIDs[i]
        // exists before its first Add.
        enemyIDs.Clear();
        PhaseIndexForeachAction((i, j) =>
        {
            // Each draw removes the chosen ID from enemyPool, so no enemy is drawn twice across
            // phases.
            enemyIDs[i].Add(RandomEnemyID(enemyPool, phases[i][j]));
        }, (i) =>
        {
            enemyIDs.Add(new List<int>());
        });
    }

    /// <summary>
    /// Visits every (big, small) pair in row order; big_index, when given, fires once per big phase
    /// before that phase's small phases.
    /// </summary>
    public void PhaseIndexForeachAction(Action<int, int> big_small_index, Action<int> big_index = null)
    {
        for (var i = 0; i < phases.Count; i++)
        {
            if (big_index != null)
            {
                big_index(i);
            }
            for (var j = 0; j < phases[i].Count; j++)
            {
                big_small_index(i, j);
            }
        }
    }
    
    /// <summary>
    /// Keeps only pool enemies whose EnemyPhaseType equals that of the reward row for this phase,
    /// picks one at random, removes it from enemyPool and returns it. When nothing matches it
    /// returns -1 and leaves the pool unchanged.
    /// </summary>
    public int RandomEnemyID(List<int> enemyPool, int phase)
    {
        List<int> filtListenEnemy = new List<int>();
        DataReward enemyReward = DataRewardManager.Instance().GetDataByPhase(phase);
        foreach (int id in enemyPool)
        {
            DataEnemyShip enemyInfo = DataEnemyShipManager.Instance().GetDataByID(id);
            if (enemyInfo == null)
            {
                Debug.LogError(id.ToString() + " is null");
            }
            if (enemyInfo.EnemyPhaseType == enemyReward.EnemyPhaseType)
            {
                filtListenEnemy.Add(id);
            }
        }
        if (filtListenEnemy.Count == 0)
        {
            return -1;
        }
        int v = UtilsClass.RandomRange(0, filtListenEnemy.Count);
        enemyPool.Remove(filtListenEnemy[v]);
        return filtListenEnemy[v];
    }

    public void ReRandomCurrentEnemyID(List<int> enemyPool)
    {
        // Replaces only the current cell; the previous ID is not put back into enemyPool.
        enemyIDs[currentBigPhase][currentSmallPhase] = RandomEnemyID(enemyPool, phases[currentBigPhase][currentSmallPhase]);
    }
    
    /// <summary>
    /// Rolls over to small phase 0 of the next big phase at the end of a row. Example: with phases
    /// {{a,b},{c}}, (0,1) moves to (1,0) and returns true, and (1,0) moves to (2,0) and returns
    /// false. After false the cursor is out of range, so the Get methods must not be called.
    /// </summary>
    public bool AddCurrentPhase()
    {
        currentSmallPhase ++;
        if (currentSmallPhase >= phases[currentBigPhase].Count)
        {
            currentSmallPhase = 0;
            currentBigPhase ++;
        }
        if (currentBigPhase >= phases.Count)
        {
            return false;
        }
        return true;
    }
    
    public int GetCurrentPhase()
    {
        return phases[currentBigPhase][currentSmallPhase];
    }

    public int GetCurrentEnemyID()
    {
        return enemyIDs[currentBigPhase][currentSmallPhase];
    }
    
    /// <summary>
    /// cur counts the cells at or before the cursor, including the current one: for {{a,b},{c}} at
    /// (0,1), cur is 2 and total is 3, giving "2/3".
    /// </summary>
    public string GetCurrentProcess()
    {
        int cur = 0;
        int total = 0;
        PhaseIndexForeachAction((i, j) =>
        {
            if (currentBigPhase > i)
            {
                cur ++;
            }
            else if (currentBigPhase == i && currentSmallPhase >= j)
            {
                cur ++;
            }
            total ++;
        });
        return cur + "/" + total;
    }

    /// <summary>
    /// Returns the 1-based flat position of the cursor, the same value as the numerator in
    /// GetCurrentProcess.
    /// </summary>
    public int CurrentPhaseOrderByTotal()
    {
        int cur = 0;
        PhaseIndexForeachAction((i, j) =>
        {
            if (currentBigPhase > i)
            {
                cur ++;
            }
            else if (currentBigPhase == i && currentSmallPhase >= j)
            {
                cur ++;
            }
        });
        return cur;
    }
    
    public int TotalPhaseCount()
    {
        int total = 0;
        PhaseIndexForeachAction((i, j) =>
        {
            total ++;
        });
        return total;
    }

    /// <summary>
    /// Splits the run into divide bands and returns the zero-based band of the current cell.
    /// Example: 9 cells with divide 3 gives a band size of 3, and position 4 gives (4-1)/3 = 1.
    /// With fewer cells than divide, the band size falls back to 1.
    /// </summary>
    public int GetCurrentNumOrderByTotalDivideByNum(int divide)
    {
        int getOnePrize = TotalPhaseCount() / divide;
        if (getOnePrize == 0)
        {
            getOnePrize = 1;
        }
        return (CurrentPhaseOrderByTotal() - 1) / getOnePrize;
    }

    public bool IsCurrentEndOfBigPhases()
    {
        // Also reads the global current wanted's battleOver, so the last small phase of a row
        // reports false after a loss.
        if (currentSmallPhase == phases[currentBigPhase].Count - 1 && Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleOver != WantedProcessStatus.Lose)
        {
            return true;
        }
        return false;
    }
    
    public bool IsLastBigPhases()
    {
        if (currentBigPhase == phases.Count - 1)
        {
            return true;
        }
        return false;
    }
    
    public bool IsBeforeLastBigPhases()
    {
        if (currentBigPhase == phases.Count - 2)
        {
            return true;
        }
        return false;
    }
    
    public bool IscurrentEndOfSmallPhases()
    {
        if (currentSmallPhase == phases[currentBigPhase].Count - 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only on the final cell of the last big phase.
    /// </summary>
    public bool IsCurrentEndOfAllPhases()
    {
        if (currentBigPhase == phases.Count - 1 && currentSmallPhase == phases[currentBigPhase].Count - 1)
        {
            return true;
        }
        return false;
    }
}
