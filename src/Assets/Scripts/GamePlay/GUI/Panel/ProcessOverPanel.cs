/*
 * Shows the end-of-run result screen and writes that run's outcome into the save data and the
 * per-ship statistics. Init reads the finished wanted process from WantedManager, fills every
 * text, records the won or lost phase bosses, and applies rerolls, treasures, play time and
 * difficulty progress. Exp is added later, in ExpSliderAni, which animates the level bar and then
 * calls UnlockEnd. UnlockEnd gathers the ships, pilots and talents unlocked between startTotalLV
 * and the new total level, and picks which buttons appear. Show and Hide swap this panel with the
 * other panels. OnClick runs the close, unlock and history boss-fight flows, and each of them ends
 * by invoking the stored callback.
 */
using DG.Tweening;
using Lean.Localization;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using static Define;
using static EventName;
using static FilePath;
using static Utils.UtilsClass;

public class ProcessOverPanel : BasePanel
{
    public TextMeshProUGUI titleResult;
    public TextMeshProUGUI pilotName;
    public Image pilotHead;
    public Image hunterLVObj;
    public TextMeshProUGUI hunterLV;
    public Transform firstTransform;

    public GameObject wanteds;
    public GameObject statisticsObj;

    public Transform rightContent;

    public TextMeshProUGUI timeText;
    public TextMeshProUGUI shipText;
    public TextMeshProUGUI difficultyText;
    public TextMeshProUGUI enemyText;
    public TextMeshProUGUI bossText;
    public TextMeshProUGUI unitText;
    public TextMeshProUGUI treasureText;
    public TextMeshProUGUI coinText;
    public TextMeshProUGUI lineMaxText;
    public TextMeshProUGUI totalMaxText;
    public TextMeshProUGUI reText;

    public TextMeshProUGUI lv;
    public TextMeshProUGUI exp;
    public TextMeshProUGUI rerollAdd;

    public Slider slider;
    public Button bossFight;
    public Button unlock;
    public Button close;

    /// <summary>
    /// Entries come from CreateResourcesByLowUse under the wanteds object. Init deactivates every
    /// existing entry before it fills the list for the current run.
    /// </summary>
    private List<ProcessOverEenemyWanted> processOverEenemyWanteds=new List<ProcessOverEenemyWanted>();

    /// <summary>
    /// Total level read in Init before any exp is added. GetItemList uses it as the lower bound
    /// when it looks for talents unlocked by this run.
    /// </summary>
    private int startTotalLV;

    /// <summary>
    /// Exp passed to Init. It is only applied to the save data when ExpSliderAni runs.
    /// </summary>
    private int totalExp;
    private SaveDataShip saveDataShip;
    private SaveData saveData;

    /// <summary>
    /// The three unlock lists below are filled during UnlockEnd and passed to
    /// ProcessOverUnlockPanel when Unlock is clicked.
    /// </summary>
    private List<DataPilot> dataPilots=new List<DataPilot>();
    private List<DataTalent> dataTalents=new List<DataTalent>();
    private List<int> unlockShipIDs=new List<int>();

    public Material grayMaterial;

    public GameObject winBackground;
    public GameObject loseBackground;

    /// <summary>
    /// Invoked when the panel closes: from Confirm, from the error path in Show, and from every
    /// exit of the history boss-fight flow.
    /// </summary>
    private System.Action callback;

    private WantedProcess wantedProcess;
    private ProcessStatistics processStatistics;
    private WantedProcessStatus wantedProcessStatus;
    /// <summary>
    /// Set by Init when required data is missing. Show reads it, closes the panel at once and
    /// resets it.
    /// </summary>
    private bool dataError;

    public void Init(int totalExp, System.Action callback)
    {
        saveData = SaveManager.Instance().saveDataPack.GetCurrentData();
        wantedProcess=WantedManager.Instance().wantedProcess;
        dataError=false;
        if (wantedProcess == null)
        {
            Debug.LogError("data error");
            dataError = true;
            // The callback is stored here because this return skips the later assignment, and Show
            // must still invoke it to leave the panel.
            this.callback = callback;
            return;
        }
        processStatistics=wantedProcess.processStatistics;
        wantedProcessStatus = wantedProcess.processStatus;

        // UnlockEnd only appends to this list, so clearing it here stops ships from an earlier run
        // from showing again. dataPilots is replaced in UnlockEnd, and dataTalents is cleared in
        // GetItemList.
        unlockShipIDs.Clear();

        firstTransform.gameObject.SetActive(true);

        statisticsObj.gameObject.SetActive(false);

        // Children start hidden so that ContentOrderShowAsyncAni can reveal them one at a time.
        for (int i = 0; i < rightContent.childCount; i++)
        {
            rightContent.GetChild(i).gameObject.SetActive(false);
        }

        this.totalExp = totalExp;

        this.callback = callback;

        saveDataShip = SaveManager.Instance().GetCurrentSaveShipData();
        if (saveDataShip == null)
        {
            Debug.LogError("data error");
            dataError = true;
            return;
        }

        var dataPilot = ShipDatasManager.Instance().currentPilotData.dataPilot;
        var dataShip = DataShipManager.Instance().GetDataByID(saveDataShip.shipID);

        if (dataPilot == null || dataShip == null)
        {
            Debug.LogError("data error");
            dataError = true;
            return;
        }

        pilotName.text = LeanLocalization.GetTranslationText(dataPilot.PilotTitle) + " - " + LeanLocalization.GetTranslationText(dataPilot.PilotName);
        // The layout is rebuilt at once so the parent of the name resizes to the new text in the
        // same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(pilotName.transform.parent.GetComponent<RectTransform>());
        pilotHead.sprite = ResourcesManager.Instance().Load<Sprite>(dataPilot.Sprite);
        shipText.text = LeanLocalization.GetTranslationText(dataShip.Name);

        var bosses = new List<DataEnemyShip>();

        foreach (var wanted in processOverEenemyWanteds) 
        {
            wanted.gameObject.SetActive(false);
        }

        // Each boss-type enemy in the phase grid (i is the big phase, j the small phase) gets an
        // entry. re is 1 for a phase that is already passed, 0 for the current phase when it was
        // not won, and -1 for a later phase. Example with currentBigPhase 1 and currentSmallPhase
        // 2: (0,5) gives 1, (1,1) gives 1, (1,2) gives 1 only if battleOver is Win and 0
        // otherwise, and both (1,3) and (2,0) give -1.
        wantedProcess.wantedPhases.PhaseIndexForeachAction((i, j) =>
        {
            DataEnemyShip dataEnemyShip = DataEnemyShipManager.Instance().GetDataByID(wantedProcess.wantedPhases.enemyIDs[i][j]);
            if (dataEnemyShip != null && dataEnemyShip.EnemyType == 2)
            {
                ProcessOverEenemyWanted wanted= CreateResourcesByLowUse<ProcessOverEenemyWanted>(processOverEenemyWanteds, wanteds.transform, processOverEnemyWanted);
                int re = -1;
                if (wantedProcess.wantedPhases.currentBigPhase > i)
                {
                    re = 1;
                }
                else if (wantedProcess.wantedPhases.currentBigPhase == i)
                {
                    if (wantedProcess.wantedPhases.currentSmallPhase > j)
                    {
                        re = 1;
                    }
                    else if (wantedProcess.wantedPhases.currentSmallPhase == j)
                    {
                        if (wantedProcess.currentWanted.battleOver == WantedProcessStatus.Win)
                        {
                            re = 1;
                        }
                        else
                        {
                            re = 0;
                        }
                    }
                }
                // Only defeated bosses are named in bossText. A boss that was reached but not
                // beaten still passes its data, while a later boss passes null.
                if (re == 1)
                {
                    wanted.Init(true, dataEnemyShip);
                    bosses.Add(dataEnemyShip);
                }
                else if (re == 0)
                {
                    wanted.Init(false, dataEnemyShip);
                }
                else
                {
                    wanted.Init(false,null);

                }
            }
        },null);

        if (bosses.Count > 0)
        {
            // Names are joined with "/" only between them. Two bosses A and B give coloured A,
            // then "/", then coloured B, with no separator at the end.
            string bossString = "";
            for (int i=0;i< bosses.Count; i++)
            {
                bossString += RareColor.GetColorForm("FA1B1B", LeanLocalization.GetTranslationText(bosses[i].Name));
                if (i+1!= bosses.Count)
                {
                    bossString += "/";
                }
            }
            bossText.text = bossString;
        }
        else
        {
            bossText.text = LeanLocalization.GetTranslationText("ProcessOverPanel/EnemyBossEmpty");
        }
      
        // The slider shows exp inside the current level, and expLimit is the exp for one level.
        slider.maxValue = expLimit;
        slider.value = saveData.exp;
        // The level is captured before ExpSliderAni adds exp, so the range of newly reached levels
        // can be found later.
        startTotalLV = saveData.totalLV;

        // All three buttons stay hidden until UnlockEnd or the unlock panel decides which ones to
        // show.
        bossFight.gameObject.SetActive(false);
        close.gameObject.SetActive(false);
        unlock.gameObject.SetActive(false);

        timeText.text = processStatistics.gamteTimeString;
        // TimeAdd adds this run's game time into the saved hours, minutes and seconds through ref.
        // The statistic call also passes whether the run was won.
        TimeAdd(ref saveData.playTime_H, ref saveData.playTime_M, ref saveData.playTime_S, processStatistics.gameTime);
        StatisticManager.Instance().AddPlayTimeAndSetFastTime(dataShip.ID, WantedManager.Instance().wantedProcess.processStatistics.gameTime
            ,wantedProcessStatus == WantedProcessStatus.Win);

        // The total counts every killed ID. The split below only counts enemy types 0, 1 and 2,
        // and only bosses and the total go into the statistics.
        int totalEnemyCount = processStatistics.killEnemyIDs.Count;

        int commonEnemyCount = 0;
        int eliteEnemyCount = 0;
        int bossCount = 0;

        foreach (var enemyID in processStatistics.killEnemyIDs)
        {
            var data = DataEnemyShipManager.Instance().GetDataByID(enemyID);
            if(data.EnemyType == 0)
            {
                commonEnemyCount++;
            }
            else if(data.EnemyType == 1)
            {
                eliteEnemyCount++;
            }
            else if (data.EnemyType == 2)
            {
                bossCount++;
            }
        }
        enemyText.text = totalEnemyCount.ToString();
        StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
        {
            data.bossCount += bossCount;
        });
        StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
        {
            data.enemyCount += totalEnemyCount;
        });

        // Rerolls are 2 for each elite kill, and a win adds 2 plus the process level. Example: 3
        // elites and a win at level 4 give 6 + 2 + 4 = 12 rerolls, while the same run lost gives
        // 6.
        int addReRollCount = 0;

        if (eliteEnemyCount >= 1)
        {
            addReRollCount += eliteEnemyCount * 2;
        }

        // The process advance level serves as the reroll bonus, as the difficulty shown on screen,
        // and as the difficulty checked for unlocking the next one.
        int winAddReRollCount = WantedManager.Instance().wantedProcess.processAdvance.lv;

        switch (wantedProcessStatus)
        {
            case WantedProcessStatus.Win:
                winBackground.gameObject.SetActive(true);
                loseBackground.gameObject.SetActive(false);
                pilotHead.material = null;
                titleResult.text = LeanLocalization.GetTranslationText("ProcessOverPanel/WinTile");
                hunterLV.text = LeanLocalization.GetTranslationText("ProcessOverPanel/Succ");
                hunterLV.color = RareColor.endWin;
                hunterLVObj.color = RareColor.endWin;
                addReRollCount += 2 + winAddReRollCount;

                var saveDataPilot = saveData.GetSaveDataPilot(dataPilot.ID);

                if (saveDataPilot != null)
                {
                    // difficultySucc keeps the highest difficulty this pilot has won, and
                    // succTimes counts the wins.
                    if (saveDataPilot.difficultySucc < winAddReRollCount)
                    {
                        saveDataPilot.difficultySucc = winAddReRollCount;
                    }
                    saveDataPilot.succTimes++;
                }

                AudioManager.Instance().PlaySound(sound + "Tongguan");
                StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
                {
                    data.totalWin++;
                });
                StatisticManager.Instance().AddCountAll((data) =>
                {
                    data.SetWinStrikCount(true);
                });
                break;
            // During, Lose and any other status are all shown as a loss and reset the win streak.
            case WantedProcessStatus.During:
            case WantedProcessStatus.Lose:
            default:
                winBackground.gameObject.SetActive(false);
                loseBackground.gameObject.SetActive(true);
                pilotHead.material = grayMaterial;
                titleResult.text = LeanLocalization.GetTranslationText("ProcessOverPanel/LoseTile");
                hunterLV.text = LeanLocalization.GetTranslationText("ProcessOverPanel/Fail");
                hunterLV.color = RareColor.endLose;
                hunterLVObj.color = RareColor.endLose;
                AudioManager.Instance().PlaySound(sound + "Shibai");
                StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
                {
                    data.totalLose++;
                });
                StatisticManager.Instance().AddCountAll((data) =>
                {
                    data.SetWinStrikCount(false);
                });
                break;
        }

        // The gained rerolls go straight into saveData.roll, and rerollAdd shows the same number.
        if (addReRollCount>0)
        {
            saveData.roll += addReRollCount;
        }

        int totalUnitCount=processStatistics.unitDatas.Count;
        int commonUnits = 0;
        int eliteUnits = 0;
        int legendsUnits = 0;

        // A unit whose data is null, or whose rarity is outside 0 to 2, counts only toward the
        // total and not toward any rarity.
        foreach (var unit in processStatistics.unitDatas)
        {
            var data = unit.GetData() ;
            if (data != null)
            {
                switch (data.Rare)
                {
                    case 0:
                        commonUnits++;
                        break;
                    case 1:
                        eliteUnits++;
                        break;
                    case 2:
                        legendsUnits++;
                        break;
                }
            }
        }
        unitText.text = string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/RareCount"),
            totalUnitCount, commonUnits, eliteUnits, legendsUnits);
        StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
        {
            data.totalUnit += totalUnitCount;
        });

        int totalTreasureCount = processStatistics.treasures.Count;
        int commonTreasures = 0;
        int eliteTreasures = 0;
        int legendsTreasures = 0;

        foreach (var treasureID in processStatistics.treasures)
        {
            var data = DataTreasureManager.Instance().GetDataByID(treasureID);
            switch (data.Rare)
            {
                case 0:
                    commonTreasures++;
                    break;
                case 1:
                    eliteTreasures++;
                    break;
                case 2:
                    legendsTreasures++;
                    break;
            }
            // Both the treasures obtained and those only shown are recorded in treasuresAdded, and
            // the Contains check keeps the list free of duplicates.
            if (!saveData.treasuresAdded.Contains(treasureID))
            {
                saveData.treasuresAdded.Add(treasureID);
            }
        }
        foreach (var treasureID in processStatistics.treasuresShowed)
        {
            if (!saveData.treasuresAdded.Contains(treasureID))
            {
                saveData.treasuresAdded.Add(treasureID);
            }
        }

        treasureText.text = string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/RareCount"), totalTreasureCount,
             commonTreasures, eliteTreasures, legendsTreasures);
        StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
        {
            data.totalTreasure += totalTreasureCount;
        });
        difficultyText.text = winAddReRollCount.ToString();
        // The next difficulty unlocks only after a win, while the ship is below difficultyLimit,
        // and only if the run was played at the ship's current difficulty. Example: a ship at
        // difficulty 3 that wins at 3 calls DifficultyUp, while a win at 2 leaves it at 3. The
        // added text formats saveDataShip.difficulty.
        if (WantedManager.Instance().wantedProcess.processStatus==WantedProcessStatus.Win
            &&saveDataShip.difficulty<difficultyLimit
            && winAddReRollCount == saveDataShip.difficulty)
        {
            SaveManager.Instance().GetCurrentSaveShipData().DifficultyUp();
            difficultyText.text += string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/DifficultyUnlock"),saveDataShip.difficulty);
        }

        coinText.text = processStatistics.addCoin.ToString();
        StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
        {
            data.totalCoin += processStatistics.addCoin;
        });

        lineMaxText.text = processStatistics.maxLinePower.ToString();
        StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
        {
            data.CompareMaxLineTotal(processStatistics.maxLinePower);
        });

        totalMaxText.text = processStatistics.maxTotalPower.ToString();
        StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
        {
            data.CompareMaxRoundTotal(processStatistics.maxTotalPower);
        });

        reText.text = processStatistics.reCount.ToString();
        StatisticManager.Instance().AddCount(dataShip.ID, (data) =>
        {
            data.totalRe += processStatistics.reCount;
        });

        // These texts show the level and exp from before this run; ExpSliderAni animates them
        // forward later.
        SetReRollText(addReRollCount);
        SetLVText(saveData.totalLV);
        SetExpText();

        // Other listeners are told that the process is over and how it ended.
        EventCenter.Instance().EventTrigger<WantedProcessStatus>(processOver, wantedProcessStatus);

        // Music fades only when a clip other than MainPanel is playing, and then the main panel
        // music is started.
        if (AudioManager.Instance().currentSource != null && AudioManager.Instance().currentSource.clip.name != "MainPanel")
        {
            AudioManager.Instance().FadeCurrentBackgroundMusic();
        }

        AudioManager.Instance().PlayBackgroundMusic(music + "MainPanel", 3);

        ResourcesManager.Instance().ClearCache();
    }

    public override void Show()
    {
        base.Show();
        // On a data error, the panel hides and hands control back through the callback. The flag
        // is reset so the next Show behaves normally.
        if (dataError)
        {
            dataError = false;
            Hide();
            callback?.Invoke();
            return;
        }
        // Other panels are hidden while this one is shown, and Hide shows them again.
        UIManager.Instance().HideAllPanel(this, this);
    }

    public override void Hide()
    {
        base.Hide();
        UIManager.Instance().ShowAllPanel(this);
    }

    private void SetReRollText(int count) 
    {
        rerollAdd.text = string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/Reroll"), count);
    }

    private void SetExpText()
    {
        exp.text = $"{slider.value}/{slider.maxValue}";
    }

    private void SetLVText(int totalLV)
    {
        // In the demo, reaching lvLimit switches to a separate level-cap text.
        if (Define.demo && totalLV == Define.lvLimit)
        {
            lv.text = string.Format(LeanLocalization.GetTranslationText("DEMO/ProcessOverLVLimit"), totalLV, Define.lvLimit);
        }
        else
        {
            lv.text = string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/LV"), totalLV, Define.lvLimit);
        }
    }

    /// <summary>
    /// Exp is added to both the account save and the ship save before the animation starts. If the
    /// level did not change, the method goes straight to UnlockEnd.
    /// </summary>
    public void ExpSliderAni() 
    {
        float preDataExp = saveData.exp;
        int preDataLV = saveData.totalLV;

        saveData.AddExp(totalExp);
        saveDataShip.AddExp(totalExp);

        int targetLV = saveData.totalLV; 

        if (targetLV == preDataLV)
        {
            UnlockEnd();
        }
        else
        {
            float temp = 0;
            // end is the exp from the current value up to the start of the target level. Example
            // with expLimit 100, preExp 40, level 2 to level 4: end = 2 * 100 - 40 = 160, so the
            // animation ends at (40 + 160) / 100 = 2 levels gained and 0 exp. UnlockEnd then sets
            // the leftover exp.
            float end = (targetLV - preDataLV) * expLimit - preDataExp;

            int tempLv = 0;
            float tempExp = 0;

            tween = DOTween.To(() => temp, x => temp = x, end, 1).OnUpdate(() =>
            {
                // Over one second, temp runs from 0 to end. Level and exp are recomputed from
                // preDataExp + temp, so the bar starts at the old exp and wraps at each expLimit.
                tempLv = (int)((preDataExp + temp) / expLimit);
                tempExp = (preDataExp + temp) % expLimit;

                slider.value = tempExp;
                SetExpText();
                SetLVText(tempLv+preDataLV);
            }).OnComplete(() =>
            {
                UnlockEnd();
            });
        }
    }

    private void ShowBossFight()
    {
        // The boss-fight button appears only outside the demo, with pilot data present, after a
        // win, and when the pilot ID is not 10000.
        if (Define.demo)
        {
            return;
        }

        if (ShipDatasManager.Instance().currentPilotData == null)
        {
            return;
        }

        if (WantedManager.Instance().wantedProcess.processStatus != WantedProcessStatus.Win)
        {
            return;
        }
        if(ShipDatasManager.Instance().currentPilotData.dataPilot.ID == 10000)
        {
            return;
        }
        bossFight.gameObject.SetActive(true);
    }

    private void UnlockEnd()
    {
        // Level and exp snap to the real saved values, which also covers the exp left over after
        // an animated level-up.
        slider.value = saveData.exp;
        SetExpText();
        SetLVText(saveData.totalLV);

        GetItemList();

        dataPilots = Pilot.UnlockByLv();

        // Ships that are still locked and whose UnlockLV is at or below the new total level are
        // collected. The loop variable hides the field of the same name.
        foreach(var saveDataShip in SaveManager.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            if (!saveDataShip.unlock && DataShipManager.Instance().GetDataByID(saveDataShip.shipID).UnlockLV <= saveData.totalLV)
            {
                unlockShipIDs.Add(saveDataShip.shipID);
            }
        }

        // If anything was unlocked, only Unlock is shown, and its panel callback later shows Close
        // and the boss-fight button. Otherwise they are shown straight away.
        if (unlockShipIDs.Count > 0 || dataPilots.Count > 0 || dataTalents.Count > 0)
        {
            unlock.gameObject.SetActive(true);
        }
        else
        {
            close.gameObject.SetActive(true);
            ShowBossFight();
        }
    }

    public void ShowWantedAni()
    {
        foreach(ProcessOverEenemyWanted wanted in processOverEenemyWanteds)
        {
            wanted.StartAni();
        }
    }
    /// <summary>
    /// Each child is awaited in turn with a 100 ms delay, so revealing the list takes about 100 ms
    /// per child.
    /// </summary>
    public async Task ContentOrderShowAsyncAni()
    {
        AudioManager.Instance().PlaySound(sound+ "ProcessStatics");
        for (int i=0;i< rightContent.childCount;i++)
        {
            await ShowOrderContent(i);
        }
    }

    private async Task ShowOrderContent(int index)
    {
        await Task.Delay(100);
        rightContent.GetChild(index).gameObject.SetActive(true);
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            // The callback passed to the unlock panel swaps Unlock for Close and checks the
            // boss-fight button, the same as the no-unlock path in UnlockEnd.
            case "Unlock":
                UIManager.Instance().ShowPanel<ProcessOverUnlockPanel>(processOverUnlockPanel, UI_Layer.System, panel =>
                 {
                     panel.Init(unlockShipIDs, dataPilots, dataTalents, () =>
                     {
                         unlock.gameObject.SetActive(false);
                         close.gameObject.SetActive(true);
                         ShowBossFight();
                     });
                 }, false);
                break;
            case "Confirm":
                Confirm();
                break;
            case "NameList":
                // The name list opens behind a short load transition, and this panel stays open.
                UIManager.Instance().ShowPanel<LoadPanel>(loadPanel, UI_Layer.Overlay, loadPanel =>
                {
                    loadPanel.Init(()=> 
                    {
                        UIManager.Instance().ShowPanel<NameListPanel>(nameListPanel, UI_Layer.System, null,false);
                    }, 0.2f, 0.1f, 0.2f);
                }, false);
                break;
            case "BossFight":
                ConfirmToHistoryData();
                break;
        }
    }

    /// <summary>
    /// Hide and the callback run inside the load transition, so the switch happens while the screen
    /// is covered.
    /// </summary>
    public void Confirm()
    {
        UIManager.Instance().ShowPanel<LoadPanel>(loadPanel, UI_Layer.Overlay, loadPanel =>
        {
            loadPanel.Init(() =>
            {
                Hide();
                callback?.Invoke();
            }, 1, 1, 0.2f);
        }, false);
    }

    /// <summary>
    /// Turns the finished process into a history entry and loads it again to start the boss fight.
    /// Each failure hides this panel and falls back to the callback.
    /// </summary>
    public void ConfirmToHistoryData()
    {
        UIManager.Instance().ShowPanel<LoadPanel>(loadPanel, UI_Layer.Overlay, loadPanel =>
        {
            loadPanel.Init(() =>
            {
                Hide();
                if(WantedManager.Instance().wantedProcess == null)
                {
                    callback?.Invoke();
                    return;
                }
                // A null name means no history entry was made, so the flow returns through the
                // callback.
                string historyDataName=WantedManager.Instance().ProcessOverOverToHistory();
                if (historyDataName == null)
                {
                    callback?.Invoke();
                    return;
                }
                
                // HistoryPanel is shown so its directoryInfos can be searched for the folder whose
                // name matches the new entry.
                UIManager.Instance().ShowPanel<HistoryPanel>(FilePath.historyPanel, UI_Layer.Middle, null, false);
                HistoryPanel historyPanel=UIManager.Instance().GetPanel<HistoryPanel>(FilePath.historyPanel);

                DirectoryInfo directoryInfo=null;
                foreach(var info in historyPanel.directoryInfos)
                {
                    if(info.Name== historyDataName)
                    {
                        directoryInfo = info;
                        break;
                    }
                }

                if(directoryInfo == null)
                {
                    callback?.Invoke();
                    return;
                }

                // If loading fails, the history panel stays visible with a tip and the callback
                // still runs. If it succeeds, the history panel is hidden before the boss fight
                // starts.
                if (!SaveManager.Instance().LoadFromHistory(directoryInfo, historyPanel))
                {
                    historyPanel.Show();
                    UIManager.Instance().ShowTips("HistoryPanel/DataNotUsed");
                    callback?.Invoke();
                    return;
                }
                
                historyPanel.Hide();

                // The boss fight is entered only when the process status read here is Win, and the
                // null-conditional skips it when the statistics panel is missing.
                if (WantedManager.Instance().wantedProcess.processStatus == WantedProcessStatus.Win)
                {
                    var statisticsPanel = UIManager.Instance().GetPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics);
                    statisticsPanel?.EnterBossFight();
                }
            }, 1, 1, 0.2f);
        }, false);
    }

    /// <summary>
    /// Collects type 1 talents whose UnlockLV is above startTotalLV and at or below the new total
    /// level. Example: level 3 to level 5 checks levels 4 and 5, and with no level change the loop
    /// body never runs.
    /// </summary>
    private void GetItemList() 
    {
        ShipDatasManager.Instance().currentPlayerShipData.GetSaveDataID();

        dataTalents.Clear();

        var datas=DataTalentManager.Instance().GetDataListByInGame(true);

        for(int i = startTotalLV + 1; i <= saveData.totalLV; i++)
        {
            foreach(var talent in datas)
            {
                if(talent.Type == 1 && talent.UnlockLV == i)
                {
                    dataTalents.Add(talent); 
                }
            }
        }
    }
}
