/*
 * Builds the run-history list for the current save. Init reads the folders under
 * persistentDataPath/History/<current save> and splits each folder name into time, ship ID, pilot
 * ID, difficulty, result and an optional "over" marker. CreateSlot turns each name into a
 * HistorySlot, using lookup tables of localized names. The panel keeps win, lose and boss-fight
 * totals and rewrites the nums line whenever they change. Show runs Init and subscribes to the
 * clearAloseHistory event that a slot fires after deleting itself, so RefreshSlot can lower the
 * totals; Hide unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tool.Database;
using UnityEngine;
using Lean.Localization;
using UnityEngine.UI;
using UnityEngine.Events;

public class HistoryPanel : BasePanel
{
    //存档
    public List<DirectoryInfo> directoryInfos;
    List<HistorySlot> historySlots = new List<HistorySlot>();
    
    //内容区域
    public Transform content;
    //文本统计
    public TMPro.TextMeshProUGUI nums;

    //胜负
    int win;
    int lose;
    int boss;
    /// <summary>
    /// Outcome of the latest CreateSlot call: 1 for a win, 0 for a loss or unfinished run, -1 when
    /// the folder name could not be resolved.
    /// </summary>
    int result = -1;
    //数据
    Dictionary<string, string> shipDic = new Dictionary<string, string>();
    Dictionary<string, string> pilotDic = new Dictionary<string, string>();
    Dictionary<string, string> resultDic = new Dictionary<string, string>();

    public void Init() {
        win = 0;
        lose = 0;
        boss = 0;
        //显示清除
        foreach (HistorySlot slot in historySlots) {
            slot.gameObject.SetActive(false);
        }

        //获取战舰名字
        shipDic.Clear();
        foreach (DataShip data in DataShipManager.Instance().GetDataList()) {
            // Add throws on a duplicate key, so each table is cleared first to keep a second Init
            // from colliding with earlier entries.
            shipDic.Add(data.ID.ToString(), LeanLocalization.GetTranslationText(data.Name));
        }
        //获取驾驶员名字
        pilotDic.Clear();
        foreach (DataPilot data in DataPilotManager.Instance().GetDataList()) {
            pilotDic.Add(data.ID.ToString(), LeanLocalization.GetTranslationText(data.PilotTitle) + " - " + LeanLocalization.GetTranslationText(data.PilotName));
        }
        //获取结果
        resultDic.Clear();
        // During maps to the same colored lose label as Lose, so an unfinished run is displayed,
        // counted and cleared as a loss.
        resultDic.Add(WantedProcessStatus.During.ToString(), RareColor.GetColorForm(RareColor.historyLose , LeanLocalization.GetTranslationText("BattleTips/Lose")));
        resultDic.Add(WantedProcessStatus.Lose.ToString(), RareColor.GetColorForm(RareColor.historyLose, LeanLocalization.GetTranslationText("BattleTips/Lose")));
        resultDic.Add(WantedProcessStatus.Win.ToString(), RareColor.GetColorForm(RareColor.historyWin, LeanLocalization.GetTranslationText("BattleTips/Win")));
        //获取当前存档文件
        directoryInfos = Singleton<SaveManager>.Instance().GetDirectoryNames(
            Application.persistentDataPath + "/History/" + Singleton<SaveManager>.Instance().saveDataPack.currentSaveData
        );
        // The list is reversed before slots are created, so both the slot order and the indices
        // used by HistoryProcessStatistics follow the reversed order.
        directoryInfos.Reverse();
        foreach (var info in directoryInfos) {
            // A name with five parts gives time, ship, pilot, difficulty and result, and a sixth
            // part equal to "over" marks a finished boss fight. Names with fewer than five parts
            // are skipped.
            string[] names = info.Name.Split("_");
            if (names.Length >= 5) {
                //生成条目
                result = -1;
                if (names.Length == 6 && names[5] == "over") {
                    result = CreateSlot(info, names[0], names[1], names[2], names[3], names[4],true);
                    // The boss counter rises for every "over" folder, even when CreateSlot returns
                    // -1 and no slot appears.
                    boss++;
                } else {
                    result = CreateSlot(info, names[0], names[1], names[2], names[3], names[4],false);
                }
                
                if (result == 1) {
                    win++;
                } else if (result == 0) {
                    lose++;
                }
            }
        }

        // Builds "Win:w | Lose:l | BossFight:b" with localized, colored labels; RefreshSlot,
        // ClearLose and ClearAll rebuild the same string.
        nums.text = resultDic[WantedProcessStatus.Win.ToString()]
           + ":" + win + " | " +
           resultDic[WantedProcessStatus.Lose.ToString()] + ":" + lose + " | " +
           RareColor.GetColorForm(RareColor.importentKey, LeanLocalization.GetTranslationText("HistoryPanel/BossFight")) + ":" + boss
            ;
    }

    /// <summary>
    /// 通过结果刷新胜负数
    /// </summary>
    /// <param name="result"></param>
    public void RefreshSlot(string result,bool bossOver) {
        if (result == resultDic[WantedProcessStatus.Win.ToString()]) {
            win--;
        } else if (result == resultDic[WantedProcessStatus.Lose.ToString()]) {
            lose--;
           
        }

        if (bossOver) {
            boss--;
        }

        nums.text = resultDic[WantedProcessStatus.Win.ToString()]
          + ":" + win + " | " +
          resultDic[WantedProcessStatus.Lose.ToString()] + ":" + lose + " | " +
          RareColor.GetColorForm(RareColor.importentKey, LeanLocalization.GetTranslationText("HistoryPanel/BossFight")) + ":" + boss;
    }

    /// <summary>
    /// 清除失败汇总
    /// </summary>
    public void ClearLose() {
        lose = 0;
        nums.text = resultDic[WantedProcessStatus.Win.ToString()]
         + ":" + win + " | " +
         resultDic[WantedProcessStatus.Lose.ToString()] + ":" + lose + " | " +
             RareColor.GetColorForm(RareColor.importentKey, LeanLocalization.GetTranslationText("HistoryPanel/BossFight")) + ":" + boss;
    }
    /// <summary>
    /// 清除所有
    /// </summary>
    public void ClearAll() {
        win = 0;
        lose = 0;
        boss = 0;
        nums.text = resultDic[WantedProcessStatus.Win.ToString()]
            + ":" + win + " | " +
            resultDic[WantedProcessStatus.Lose.ToString()] + ":" + lose + " | " +
                RareColor.GetColorForm(RareColor.importentKey, LeanLocalization.GetTranslationText("HistoryPanel/BossFight")) + ":" + boss;
    }

    public override void Show() {
        // Init runs after base.Show, and a listener is added on every Show. Hide removes it, so
        // Show and Hide are expected in pairs.
        base.Show();
        Init();
        Singleton<EventCenter>.Instance().AddEventListener<string,bool>(EventName.clearAloseHistory, RefreshSlot);
    }

    public override void Hide() {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener<string, bool>(EventName.clearAloseHistory, RefreshSlot);
    }
    /// <summary>
    /// Turns the raw name parts into display text, fills one slot and reports the outcome. An
    /// unknown ship, pilot or result key makes a dictionary lookup throw, and the catch returns -1
    /// before any slot is taken. In the time text, "-" becomes "/" and "^" becomes ":", so "12^30"
    /// becomes "12:30". difLV is shown unchanged.
    /// </summary>
    public int CreateSlot(DirectoryInfo info ,string time,string shipID , string pilotID , string difLV,string result,bool bossFightOver) {
        string timeResolve = null;
        string shipResolve = null;
        string pilotResolve = null;
        string resultResolve = null;
        try {
            timeResolve = time.Replace("-", "/").Replace("^", ":");
            shipResolve = shipDic[shipID];
            pilotResolve = pilotDic[pilotID];
            resultResolve = resultDic[result];
        } catch (Exception) {
            return -1;
        }
       

        Utils.UtilsClass.CreateResourcesByLowUse(historySlots, content,
             FilePath.historySlot
            ).Init(info, 
            timeResolve,
             shipResolve, 
             pilotResolve,
             difLV,
             resultResolve,
             bossFightOver,
             this);

        // Any result other than Win, including During, returns 0, and Init counts it as a loss.
        if (result == WantedProcessStatus.Win.ToString()) {
            return 1;
        } else  {
            return 0;
        }
    }

    protected override void OnClick(string btnName) {
        switch (btnName) {
            case "CloseButton":
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (panel) => {
                    panel.Init(() => {
                        Hide();
                        Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
                    }, 0.4f, 0.3f, 0.2f);
                },false);
                break;
            case "CancelButton":
                Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel => {
                    panel.Init(LeanLocalization.GetTranslationText("HistoryPanel/ClearCheck"),ClearHistory);
                });
                break;
            case "CancelLoseButton":
                Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel => {
                    panel.Init(LeanLocalization.GetTranslationText("HistoryPanel/ClearLoseCheck"), ClearLoseHistory);
                });
                break;
        }
    }
    /// <summary>
    /// Deletes every history folder of the current save, hides all slots and sets all three totals
    /// to zero.
    /// </summary>
    void ClearHistory() {
        Singleton<SaveManager>.Instance().DeleteHistory(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData);
        foreach (HistorySlot slot in historySlots) {
            slot.gameObject.SetActive(false);
        }
        ClearAll();
    }
    void ClearLoseHistory() {
        Singleton<SaveManager>.Instance().DeleteLoseHistory(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData);
        foreach (HistorySlot slot in historySlots) {
            // Slots are chosen by their displayed label, so unfinished records shown with the lose
            // label are hidden too.
            if (slot.resultText.text == resultDic[WantedProcessStatus.Lose.ToString()]) {
                slot.gameObject.SetActive(false);
            }
        }
        ClearLose();
    }
}
