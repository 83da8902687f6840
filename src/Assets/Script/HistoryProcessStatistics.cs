/*
 * Fills the summary screen for a history record that is already loaded into
 * WantedManager.wantedProcess. It counts killed enemies, boss names, units and treasures by
 * rarity, and shows coins, peak power values and the reCount value. Init also finds the record's
 * position in HistoryPanel.directoryInfos to enable the Last and Next buttons, then hides the
 * content rows and reveals them one at a time. The navigation buttons end the current view through
 * WantedManager.HistoryOver and load another folder through SaveManager.LoadFromHistory. If
 * loading fails, they fall back to the history list.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HistoryProcessStatistics : BasePanel {
    public TMPro.TextMeshProUGUI enemyText;
    public TMPro.TextMeshProUGUI enemyBoss;
    public TMPro.TextMeshProUGUI unitText;
    public TMPro.TextMeshProUGUI treasureText;

    public TMPro.TextMeshProUGUI coinText;

    public TMPro.TextMeshProUGUI lineMaxText;
    public TMPro.TextMeshProUGUI totalMaxText;

    public TMPro.TextMeshProUGUI reText;

    public Transform content;
    public Button last;
    public Button next;

    public Button bossFight;
    public GameObject bossFightObj;
    public LayoutElement bossFightElement;

    public HistoryPanel historyPanel;
    /// <summary>
    /// Process of the currently loaded record, read once in Init; processStatistics is taken from
    /// it.
    /// </summary>
    WantedProcess wantedProcess;
    ProcessStatistics processStatistics;

    int index;
    public DirectoryInfo info;

    public Image bossFightMark;
    public void Init(DirectoryInfo info, HistoryPanel historyPanel) {
        this.historyPanel = historyPanel;
        this.info = info;

        wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
        processStatistics = wantedProcess.processStatistics;

        // The boss-fight entry appears only for a won record outside demo builds. Setting
        // ignoreLayout also removes the hidden entry from layout spacing.
        if (wantedProcess.processStatus == WantedProcessStatus.Win) {
            if (Define.demo) {
                bossFightElement.ignoreLayout = true;
                bossFightObj.gameObject.SetActive(false);
            } else {
                bossFightElement.ignoreLayout = false;
                bossFightObj.gameObject.SetActive(true);
            }

        } else {
            bossFightElement.ignoreLayout = true;
            bossFightObj.gameObject.SetActive(false);
        }

        //敌方
        int allEnemy = processStatistics.killEnemyIDs.Count;
        int e = 0;
        int m = 0;
        int h = 0;
        List<DataEnemyShip> bossDatas = new List<DataEnemyShip>();

        // Enemies are grouped by EnemyType 0, 1 and 2, and only type 2 entries are kept for the
        // boss name list. Kills of any other type count only in allEnemy.
        foreach (int id in processStatistics.killEnemyIDs) {
            DataEnemyShip data = DataEnemyShipManager.Instance().GetDataByID(id);
            if (data.EnemyType == 0) {
                e++;
            } else if (data.EnemyType == 1) {
                m++;
            } else if (data.EnemyType == 2) {
                h++;
                bossDatas.Add(data);
            }
        }
        enemyText.text = allEnemy.ToString();
        if (bossDatas.Count > 0) {
            string r = "";
            for (int i = 0; i < bossDatas.Count; i++) {
                r += RareColor.GetColorForm("FA1B1B", LeanLocalization.GetTranslationText(bossDatas[i].Name));
                // h equals bossDatas.Count, so "/" goes between names but not after the last one;
                // two bosses give "A/B".
                if (i + 1 != h) {
                    r += "/";
                }
            }
            enemyBoss.text = r;
        } else {
            enemyBoss.text = LeanLocalization.GetTranslationText("ProcessOverPanel/EnemyBossEmpty");
        }

        //装置
        int alll = processStatistics.unitDatas.Count;
        int l = 0;
        int m1 = 0;
        int h1 = 0;

        // Units whose data is null count in alll but in no rarity bucket. For example, five units
        // with rarities 0, 0, 1, 2 and one null give format arguments 5, 2, 1, 1.
        foreach (UnitData unit in processStatistics.unitDatas) {
            DataShipUnit data = unit.GetData();
            if (data != null) {
                int rare = data.Rare;
                if (rare == 0) {
                    l++;
                } else if (rare == 1) {
                    m1++;
                } else if (rare == 2) {
                    h1++;
                }
            }
        }
        unitText.text = string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/RareCount"), alll, l, m1, h1);


        //宝物
        int allT = processStatistics.treasures.Count;
        int l2 = 0;
        int m2 = 0;
        int h2 = 0;
        // Treasures use the same 0, 1, 2 rarity buckets as units; any other rarity counts only in
        // allT.
        foreach (int id in processStatistics.treasures) {
            int rare = DataTreasureManager.Instance().GetDataByID(id).Rare;
            if (rare == 0) {
                l2++;
            } else if (rare == 1) {
                m2++;
            } else if (rare == 2) {
                h2++;
            }
        }
        treasureText.text = string.Format(LeanLocalization.GetTranslationText("ProcessOverPanel/RareCount"), allT, l2, m2, h2);

        //金币
        coinText.text = processStatistics.addCoin.ToString();

        //功率
        lineMaxText.text = processStatistics.maxLinePower.ToString();
        totalMaxText.text = processStatistics.maxTotalPower.ToString();


        //重迭
        reText.text = processStatistics.reCount.ToString();

        // IndexOf returns -1 when info is not in the list. In that case Last stays disabled, and
        // Next is enabled whenever the list has entries. Last and Next step through the order that
        // HistoryPanel displays.
        index = historyPanel.directoryInfos.IndexOf(info);
        if (index - 1 >= 0) {
            last.interactable = true;
        } else {
            last.interactable = false;
        }

        if (index + 1 < historyPanel.directoryInfos.Count) {
            next.interactable = true;
        } else {
            next.interactable = false;
        }

        // All rows are hidden first so that ContentOrderShowAsyncAni can reveal them in order.
        for (int i = 0; i < content.childCount; i++) {
            content.GetChild(i).gameObject.SetActive(false);
        }

        ContentOrderShowAsyncAni();

        RefreshBossFightMark();
    }
    /// <summary>
    /// Runs as async void, so Init returns at once and the rows appear later, one every 100 ms;
    /// with four children, the last one appears after about 400 ms.
    /// </summary>
    public async void ContentOrderShowAsyncAni() {
        for (int i = 0; i < content.childCount; i++) {
            await ShowOrderContent(i);
        }
    }

    async Task ShowOrderContent(int index) {
        await Task.Delay(100);
        content.GetChild(index).gameObject.SetActive(true);
    }

    protected override void OnClick(string btnName) {
        switch (btnName) {
            case "Last":
                // Hide runs once the loading panel is ready, and the load happens in its callback.
                // HistoryOver ends the current view before LoadFromHistory replaces it.
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) => {
                    Hide();
                    loadPanel.Init(() => {
                        Singleton<WantedManager>.Instance().HistoryOver();
                        // When LoadFromHistory returns false, the history list is shown again
                        // instead of a new summary. The only bound on index - 1 is the button's
                        // interactable state set in Init.
                        if (!Singleton<SaveManager>.Instance().LoadFromHistory(historyPanel.directoryInfos[index - 1], historyPanel)) {
                            historyPanel.Show();
                        }
                    }, 0.4f, 0.3f, 0.2f);
                },false);
                break;
            case "Next":
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) => {
                    Hide();
                    loadPanel.Init(() => {
                        Singleton<WantedManager>.Instance().HistoryOver();
                        if (!Singleton<SaveManager>.Instance().LoadFromHistory(historyPanel.directoryInfos[index + 1], historyPanel)) {
                            historyPanel.Show();
                        }
                    }, 0.4f, 0.3f, 0.2f);
                },false);
                break;
            case "Back":
                BackToHistorySelect();              
                break;
            case "BossFight":
                EnterBossFight();
                break;
        }
    }

    /// <summary>
    /// 进入boss战
    /// </summary>
    public void EnterBossFight() {
        // The summary hides itself before HistoryBossFight is shown on the Middle layer.
        Hide();
        Singleton<UIManager>.Instance().ShowPanel<HistoryBossFight>(FilePath.historyBossFight, UI_Layer.Middle, panel => {
            panel.Init();
        },false);
    }

    /// <summary>
    /// 回到历史数据选择界面
    /// </summary>
    public void BackToHistorySelect() {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) => {
            Hide();
            loadPanel.Init(() => {
                Singleton<WantedManager>.Instance().HistoryOver();
                historyPanel.Show();
            }, 0.4f, 0.3f, 0.2f);
        },false);
        
    }
    
    /// <summary>
    /// 重新载入当前存档
    /// </summary>
    public void ReLoadCurrent() {
        // Same reload as Last and Next, but for the current index and without the loading panel.
        Hide();
        Singleton<WantedManager>.Instance().HistoryOver();
        if (!Singleton<SaveManager>.Instance().LoadFromHistory(historyPanel.directoryInfos[index], historyPanel)) {
            historyPanel.Show();
        }
    }

    /// <summary>
    /// 刷新boss战标记
    /// </summary>
    public void RefreshBossFightMark() {
        // Mark visibility follows the bossSuccessive flag of the process currently held by
        // WantedManager.
        if (Singleton<WantedManager>.Instance().wantedProcess.bossSuccessive) {
            bossFightMark.gameObject.SetActive(true);
        } else {
            bossFightMark.gameObject.SetActive(false);
        }
    }
}
