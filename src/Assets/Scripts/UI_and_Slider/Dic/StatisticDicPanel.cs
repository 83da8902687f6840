/*
 * Rebuilds the statistics page each time it is shown. Show resets the accumulator fields and hides
 * every created slot. For each statistics record with a matching saved ship, it writes that ship's
 * rows under the content for ship ID 7 or 77 and adds into the running totals. It then writes the
 * combined rows under the general content, and these include unlock counts for treasures, pilots
 * and random talents measured against the save's total level, plus the pilot with the most
 * successes. Slot turns each formatted string into one StatisticDicSlot row through the shared
 * list.
 */
using Lean.Localization;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Tool.Database;
using UnityEngine;
using Utils;
public class StatisticDicPanel : BasePanel
{
    public Transform generalContent;
    public Transform ship_1_Content;
    public Transform ship_2_Content;
    public TextMeshProUGUI ship_1Text;
    public TextMeshProUGUI ship_2Text;
    /// <summary>
    /// Slots created for this panel. SetInit deactivates all of them before each rebuild, and Slot
    /// passes this list to UtilsClass.CreateResourcesByLowUse.
    /// </summary>
    public List<StatisticDicSlot> slot = new List<StatisticDicSlot>();
    /// <summary>
    /// Running totals across all ships, filled during Show and reset by SetInit every time, so a
    /// second Show does not double the numbers.
    /// </summary>
    int timeTotal_H = 0;
    int timeTotal_M = 0;
    int timeTotal_S = 0;
    /// <summary>
    /// Fastest win found so far. SetInit sets fastWin_S to -1, which the code treats as meaning no
    /// win has been recorded yet.
    /// </summary>
    int fastWin_H = 0;
    int fastWin_M = 0;
    int fastWin_S = 0;
    int win = 0;
    int lose = 0;
    int unitUnlock = 0;
    int unitUnlockTotal = 0;
    int winnerStrike = 0;
    int rerollTimes = 0;
    int bossCount = 0;
    int enemyCount = 0;
    int maxLineTotal = 0;
    int maxRoundTotal = 0;
    int re = 0;
    int coin = 0;
    int unit = 0;
    int treasure = 0;
    int bossFight = 0;
    void SetInit()
    {
        timeTotal_H = 0;
        timeTotal_M = 0;
        timeTotal_S = 0;
        fastWin_H = 0;
        fastWin_M = 0;
        // With -1 in place, the first ship that has a fastest time is taken as is, and later ships
        // replace it only when they are faster.
        fastWin_S = -1;
        win = 0;
        lose = 0;
        unitUnlock = 0;
        unitUnlockTotal = 0;
        winnerStrike = 0;
        rerollTimes = 0;
        bossCount = 0;
        enemyCount = 0;
        maxLineTotal = 0;
        maxRoundTotal = 0;
        re = 0;
        coin = 0;
        unit = 0;
        treasure = 0;
        bossFight = 0;
        // Hides the rows from the previous Show before the new rows are written.
        foreach (StatisticDicSlot s in slot)
        {
            s.gameObject.SetActive(false);
        }
    }
    public override void Show()
    {
        base.Show();
        SetInit();
        // The headers use ship IDs 7 and 77, the same two IDs the loop below routes to the two
        // ship contents.
        ship_1Text.text = string.Format(LeanLocalization.GetTranslationText("TalentShowCasePanel/ShipTalent"),
            LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(7).Name));
        ship_2Text.text = string.Format(LeanLocalization.GetTranslationText("TalentShowCasePanel/ShipTalent"),
            LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(77).Name));

        #region 总览
        SaveData save = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        // The save's total level, which treasure, pilot and talent unlocks compare against. Unit
        // unlocks use the ship's own level instead.
        int total = save.totalLV;
        //遍历进入游戏的船
        foreach (StatisticData sd in Singleton<StatisticManager>.Instance().GetCurrentDatas())
        {
            // A record for any other ship ID falls through to the first ship's content.
            Transform trans = ship_1_Content;
            if (sd.pro == 7)
            {
                trans = ship_1_Content;
            }
            else if (sd.pro == 77)
            {
                trans = ship_2_Content;
            }
            int pro = sd.pro;
            SaveDataShip data = save.GetSaveDataShip(pro);
            // A record with no saved ship entry adds nothing, neither ship rows nor totals.
            if (data != null)
            {
                int lv = data.lv;
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/TimeTotal"),
                    sd.GetPlayTime()), trans);
                // Hours, minutes and seconds are summed field by field and passed through
                // UtilsClass.TimeAdd after the loop, before they are displayed.
                timeTotal_H += sd.playTime_H;
                timeTotal_M += sd.playTime_M;
                timeTotal_S += sd.playTime_S;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Win"),
                       sd.totalWin), trans);
                win += sd.totalWin;
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Lose"),
                    sd.totalLose), trans);
                lose += sd.totalLose;

                int total_1 = 0; int unlockCount_1 = 0;
                // Only this ship's level-1 units with GainType 0 or 4 are counted. Those whose
                // UnlockLV is at most the ship's level count as unlocked. For example, with lv 3 a
                // unit needing level 2 counts as unlocked, while one needing level 5 adds to the
                // total only.
                foreach (DataShipUnit d in DataShipUnitManager.Instance().GetDataListByInGame(true))
                {
                    if (d.Pros.Contains(pro))
                    {
                        if (d.GainType == 0 || d.GainType == 4)
                        {
                            bool u1 = d.UnlockLV <= lv;//解锁
                            if (d.Lv == 1) //仅一级初始算入
                            {
                                total_1++;

                                if (u1)
                                    unlockCount_1++;
                            }
                        }
                    }
                }
                // For a ship still locked in the save, the row shows 0 unlocked with the full
                // total, and the general sum gets the same values.
                if (!data.unlock) unlockCount_1 = 0;
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Unit"),
                    unlockCount_1, total_1), trans);
                unitUnlock += unlockCount_1;
                unitUnlockTotal += total_1;
                int total_2 = 0; int unlockCount_2 = 0;
                foreach (DataTreasure d in DataTreasureManager.Instance().GetDataListByInGame(true))
                {
                    if (d.Pros.Contains(pro))
                    {
                        // A treasure counts as unlocked only if the save's total level reaches its
                        // UnlockLV and its ID is in treasuresAdded. Only GainType 0, 1, 2 and 4
                        // are counted at all.
                        bool u2 = d.UnlockLV <= total && save.treasuresAdded.Contains(d.ID);
                        if (d.GainType == 0 || d.GainType == 1 || d.GainType == 2 || d.GainType == 4)
                        {
                            total_2++;
                            if (u2)
                                unlockCount_2++;
                        }
                    }
                }
                // These per-ship treasure counts are shown but not added to any total.
                if (!data.unlock) unlockCount_2 = 0;
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Treasure"),
                    unlockCount_2, total_2), trans);
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/FastWin"),
                    sd.GetFastTime()), trans);
                // A fastestTime_S of -1 means the ship has no recorded win time, so it cannot
                // affect the general fastest time.
                if (sd.fastestTime_S != -1)
                {
                    if (fastWin_S == -1)
                    {
                        fastWin_H = sd.fastestTime_H;
                        fastWin_M = sd.fastestTime_M;
                        fastWin_S = sd.fastestTime_S;
                    }
                    else
                    {
                        // Both times are compared through UtilsClass.GetTimeToSecond, and the
                        // smaller result replaces the stored fastest time. On a tie the earlier
                        // ship keeps it.
                        float sum = UtilsClass.GetTimeToSecond(fastWin_H, fastWin_M, fastWin_S);
                        if (UtilsClass.GetTimeToSecond(sd.fastestTime_H, sd.fastestTime_M, sd.fastestTime_S) < sum)
                        {
                            fastWin_H = sd.fastestTime_H;
                            fastWin_M = sd.fastestTime_M;
                            fastWin_S = sd.fastestTime_S;
                        }
                    }
                }


                winnerStrike = sd.winningStreak;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/RerollTimes"),
                    sd.rerollTimes), trans);

                rerollTimes += sd.rerollTimes;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/BossCount"),
                    sd.bossCount), trans);

                bossCount += sd.bossCount;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/EnemyCount"),
                    sd.enemyCount), trans);

                enemyCount += sd.enemyCount;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MaxLineTotal"),
                    sd.maxLineTotal), trans);

                // The max rows keep the largest value across ships instead of a sum, so the
                // general row shows the best single ship.
                if (maxLineTotal < sd.maxLineTotal)
                    maxLineTotal = sd.maxLineTotal;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MaxRoundTotal"),
                    sd.maxRoundTotal), trans);

                if (maxRoundTotal < sd.maxRoundTotal)
                    maxRoundTotal = sd.maxRoundTotal;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Re"),
                    sd.totalRe), trans);

                re += sd.totalRe;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Coin"),
                    sd.totalCoin), trans);

                coin += sd.totalCoin;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/UnitGain"),
                    sd.totalUnit), trans);

                unit += sd.totalUnit;

                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/TreasureGain"),
                    sd.totalTreasure), trans);

                treasure += sd.totalTreasure;
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/BossFight"),
                        sd.bossFightWinFirstTimeCount), trans);

                bossFight += sd.bossFightWinFirstTimeCount;

            }

        }
        // All per-ship times have been added by this point, so TimeAdd runs once on the combined
        // hour, minute and second fields.
        UtilsClass.TimeAdd(ref timeTotal_H, ref timeTotal_M, ref timeTotal_S);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/TimeTotal"),
                    UtilsClass.TimeToString(timeTotal_H, timeTotal_M, timeTotal_S)), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Win"),
                win), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Lose"),
            lose), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Unit"),
            unitUnlock, unitUnlockTotal), generalContent);
        int d1 = 0, uc = 0;
        // The general treasure row is recounted over every in-game treasure, whichever ship it
        // belongs to, using the same unlock and GainType rules as the per-ship count.
        foreach (DataTreasure d in DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            bool u1 = d.UnlockLV <= total && save.treasuresAdded.Contains(d.ID);//解锁
            if (d.GainType == 0 || d.GainType == 1 || d.GainType == 2 || d.GainType == 4)
            {
                d1++;
                if (u1) uc++;
            }
        }
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Treasure"),
            uc, d1), generalContent);
        int p1 = 0, p2 = 0;
        // A pilot counts as unlocked when its UnlockLv is at most the save's total level. For
        // example, with a total of 10, a pilot at UnlockLv 10 counts and one at 11 does not.
        foreach (DataPilot d in DataPilotManager.Instance().GetDataListByInGame(true))
        {
            if (d.UnlockLv <= total) p1++;
            p2++;
        }
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Pilot"),
                   p1, p2), generalContent);

        int c1 = 0, c2 = 0;
        // Only type-1 talents that are marked InGame count toward the total. They count as
        // unlocked by the same total-level rule as pilots.
        foreach (DataTalent d in DataTalentManager.Instance().GetDataListByType(1))
        {
            if (d.InGame)
            {
                if (d.UnlockLV <= total) c1++;
                c2++;
            }
        }
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/RandomTalent"),
                   c1, c2), generalContent);
        // The general fastest-win row appears only if at least one ship had a recorded time.
        if (fastWin_S != -1)
        {
            Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/FastWin"),
                UtilsClass.TimeToString(fastWin_H, fastWin_M, fastWin_S)), generalContent);
        }
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/WinnerStrike"),
            winnerStrike), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/RerollTimes"),
            rerollTimes), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/BossCount"),
            bossCount), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/EnemyCount"),
            enemyCount), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MaxLineTotal"),
            maxLineTotal), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MaxRoundTotal"),
            maxRoundTotal), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Re"),
            re), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/Coin"),
           coin), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/UnitGain"),
            unit), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/TreasureGain"),
            treasure), generalContent);
        Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/BossFight"),
            bossFight),generalContent);

         // Finds the saved pilot with the highest succTimes. A later pilot with an equal count
         // does not replace the earlier one. If no pilot has more than zero successes, pilot stays
         // null and no row is written.
         int most = 0;
        SaveDataPilot pilot = null;
        foreach (var d in save.saveDataPilots)
        {
            if (most < d.succTimes) 
            {
                most = d.succTimes;
                pilot = d;
            }
        }
        if (pilot != null)
        {
            DataPilot data  = DataPilotManager.Instance().GetDataByID(pilot.ID);
            // If the saved pilot ID has no data entry, the row is skipped.
            if (data != null)
            {
                string name = LeanLocalization.GetTranslationText(data.PilotTitle) + " - " + LeanLocalization.GetTranslationText(data.PilotName);
                Slot(string.Format(LeanLocalization.GetTranslationText("StatisticDicPanel/MostPilot"),
                name, most),generalContent);
            }
        }
        #endregion

    }
    /// <summary>
    /// Adds one row under content showing the given text. CreateResourcesByLowUse provides the slot
    /// from the list and the FilePath.statisticsDicSlot resource, and the callback refreshes its
    /// text.
    /// </summary>
    void Slot(string text,Transform content)
    {
        UtilsClass.CreateResourcesByLowUse<StatisticDicSlot>(slot, content, FilePath.statisticsDicSlot,
            (slot) =>
            {
                slot.Refresh(text);
            });
    }
}
