/*
 * Runs a history boss fight sequence using a static list of enemy IDs and an index into it.
 * Results enter through EndResult. A win advances the index and opens the next fight. After the
 * last enemy, it records an achievement, first-win statistics and history saves. A loss, or
 * finishing the run, reloads the statistics panel and clears the run, or shows the launcher panel
 * if that panel isn't open.
 */
using System.Collections.Generic;

public static class HistoryBossFightProcess
{
    public static List<int> enemyIDs = new List<int>();

    public static int _fightCount = 5;
    /// <summary>
    /// Zero-based index into enemyIDs; current + 1 also gives the boss level to look up.
    /// </summary>
    public static int current = 0;

    public static void Reset()
    {
        enemyIDs.Clear();
        current = 0;
    }

    public static Tool.Database.DataEnemyShip GetCurrentDataEnemeyShip()
    {
        // Precondition: enemyIDs must hold an entry at current. Reset empties the list, so callers
        // refill it before calling.
        int id = enemyIDs[current];
        return Tool.Database.DataEnemyShipManager.Instance().GetDataByID(id);
    }

    public static Tool.Database.DataBossFight GetCurrentDataEnemeyShipBossFight()
    {
        int id = enemyIDs[current];
        foreach (var d in Tool.Database.DataBossFightManager.Instance().GetDataListByID(id))
        {
            // Boss levels are one-based, so with current = 2 (third fight) the entry with BossLV 3
            // is returned. The method returns null if none matches.
            if (d.BossLV == current + 1)
            {
                return d;
            }
        }
        return null;
    }

    public static void EndResult(WantedProcessStatus wantedProcessStatus)
    {
        switch (wantedProcessStatus)
        {
            case WantedProcessStatus.Win:
                {
                    OnWin();
                    break;
                }
            case WantedProcessStatus.Lose:
                {
                    OnLose();
                    break;
                }
            // During and unlisted statuses leave the run state unchanged.
            case WantedProcessStatus.During:
                {
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public static void OnWin()
    {
        current++;
        // With three enemy IDs, the third win moves current to 3, which ends the run.
        if (current >= enemyIDs.Count)
        {
            Singleton<AchievementManager>.Instance().AddCount(14001, 1);
            // Reuses OnLose to reload the statistics panel and clear the run before the first-win
            // bookkeeping below.
            OnLose();

            // This flag limits the first-win statistic and permanent save to once per
            // wantedProcess.
            if (!Singleton<WantedManager>.Instance().wantedProcess.bossSuccessive)
            {
                Singleton<WantedManager>.Instance().wantedProcess.bossSuccessive = true;
                Singleton<StatisticManager>.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID, (data) =>
                {
                    data.bossFightWinFirstTimeCount++;
                });
                Singleton<SaveManager>.Instance().SavePermanentData();
            }

            HistoryProcessStatistics hps = Singleton<UIManager>.Instance().GetPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics);
            if (hps != null)
            {
                hps.RefreshBossFightMark();
                Singleton<JsonManager>.Instance().SaveDataToHistory(Singleton<WantedManager>.Instance().wantedProcess, Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "wantedProcess", hps.info.Name);
                Singleton<JsonManager>.Instance().MoveHistorySaveDataFirstWinToWin(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, hps.info.Name);
            }
            HistoryPanel historyPanel = Singleton<UIManager>.Instance().GetPanel<HistoryPanel>(FilePath.historyPanel);
            if (historyPanel != null)
            {
                historyPanel.Init();
            }
        }
        else
        {
            // current now points at the next enemy, so the refreshed panel shows that fight.
            Singleton<UIManager>.Instance().ShowPanel<HistoryBossFight>(FilePath.historyBossFight, UI_Layer.Middle, (panel) =>
            {
                panel.Refresh();
            });
        }

    }

    public static void OnLose()
    {
        HistoryProcessStatistics hps = Singleton<UIManager>.Instance().GetPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics);
        if (hps != null)
        {
            hps.ReLoadCurrent();
            // Reset only runs with the statistics panel open; the launcher branch keeps enemyIDs
            // and current.
            Reset();
        }
        else
        {
            Singleton<WantedManager>.Instance().ShowLauncherPanel(EnemyType.Nomal);
        }
    }

}
