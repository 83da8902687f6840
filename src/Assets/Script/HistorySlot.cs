/*
 * One row of the history list. Init stores the folder and the display strings, Click loads that
 * record behind a loading panel, and ClearButton deletes the folder after confirmation. On delete,
 * the slot hides itself and fires clearAloseHistory with its result label and boss flag, so that
 * HistoryPanel can lower its totals.
 */
using Lean.Localization;
using System.IO;
using UnityEngine;

public class HistorySlot : MonoBehaviour {
    public TMPro.TextMeshProUGUI timeText;
    public TMPro.TextMeshProUGUI shipText;
    public TMPro.TextMeshProUGUI pilotText;
    public TMPro.TextMeshProUGUI difText;
    public TMPro.TextMeshProUGUI resultText;
    public GameObject bossFightMark;
    public UnityEngine.UI.Button button;

    bool bossFightOver;
    DirectoryInfo info;
    HistoryPanel panel;
    public void Init(DirectoryInfo info, string timeText , string shipText, string pilotText, string difText, string resultText,bool bossFightOver,HistoryPanel panel) {
        this.info = info;
        this.timeText.text = timeText;
        this.shipText.text = shipText;
        this.pilotText.text = pilotText;
        this.difText.text = difText;
        this.resultText.text = resultText;
        this.panel = panel;
        this.bossFightOver = bossFightOver;

        if (bossFightOver) {
            bossFightMark.SetActive(true);
        } else {
            bossFightMark.SetActive(false);
        }
    }

    public void Click() {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) => {
            loadPanel.Init(() => {
                // On failure, the history list is shown again with a tip; on success, the list is
                // hidden.
                if (!Singleton<SaveManager>.Instance().LoadFromHistory(info,panel)) {
                    panel.Show();
                    Singleton<UIManager>.Instance().ShowTips("HistoryPanel/DataNotUsed");
                } else {
                    panel.Hide();
                }
                
            }, 0.4f, 0.3f, 0.2f);
        },false);
        
    }

    public void ClearButton() {
        Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel => { panel.Init(LeanLocalization.GetTranslationText("HistoryPanel/ClearSingleCheck"), OnClear); });
    }

    void OnClear() {
        Singleton<SaveManager>.Instance().DeleteSingleHistory(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData , info.Name);
        this.gameObject.SetActive(false);
        // resultText.text holds the colored label from HistoryPanel's resultDic, and RefreshSlot
        // compares against exactly those labels.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.clearAloseHistory, resultText.text,bossFightOver);
    }
}
