/*
 * Three save slot rows backed by SaveManager.saveDataPack.saveDatas, where a null entry is an
 * empty slot. Each Show rebuilds the labels. Slot buttons select a slot, or create a save in an
 * empty one. Delete buttons ask through a CheckConfirmPanel before deleting. Both paths go through
 * SaveManager and then ask the LauncherPanel, if one is found, to refresh its buttons.
 */
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// 存档界面：三个存档位，选择、新建、删除
/// 按钮Slot0~2选择（空位新建），Delete0~2删除，文字SlotText0~2
/// </summary>
public class SaveDataPanel : BasePanel
{
    /// <summary>
    /// The list index is the slot number, matching the index in saveDatas.
    /// </summary>
    private List<TextMeshProUGUI> slotTexts = new List<TextMeshProUGUI>();
    private List<Button> deleteButtons = new List<Button>();

    protected override void Awake()
    {
        base.Awake();
        // Controls are found by name with the index appended, SlotText0 to SlotText2 and Delete0
        // to Delete2.
        for (int i = 0; i < 3; i++)
        {
            slotTexts.Add(GetController<TextMeshProUGUI>("SlotText" + i));
            deleteButtons.Add(GetController<Button>("Delete" + i));
        }
    }

    public override void Show()
    {
        base.Show();
        Refresh();
    }

    private void Refresh()
    {
        List<SaveData> saveDatas = Singleton<SaveManager>.Instance().saveDataPack.saveDatas;
        for (int i = 0; i < slotTexts.Count; i++)
        {
            // saveDatas is read with the same index, so it needs at least as many entries as there
            // are rows.
            SaveData data = saveDatas[i];
            // The delete button is shown only for slots that hold a save.
            deleteButtons[i].gameObject.SetActive(data != null);
            if (data == null)
            {
                slotTexts[i].text = LeanLocalization.GetTranslationText("SaveDataPanel/Empty");
            }
            else
            {
                // The localized slot text is a format string filled with the player name as {0}
                // and the total level as {1}.
                slotTexts[i].text = string.Format(LeanLocalization.GetTranslationText("SaveDataPanel/Slot"), data.playerName, data.totalLV);
            }
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            Hide();
        }
        else if (btnName.StartsWith("Slot"))
        {
            // The button name carries the slot number: Slot2 gives Select(2).
            Select(int.Parse(btnName.Substring("Slot".Length)));
        }
        else if (btnName.StartsWith("Delete"))
        {
            int slot = int.Parse(btnName.Substring("Delete".Length));
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
            {
                // isDoubleCheck is true but doubleCheck is false, so the confirmation always
                // appears whatever the player's double-check setting; no cancel callback is given.
                panel.Init(LeanLocalization.GetTranslationText("SaveDataPanel/DeleteCheck"), () =>
                {
                    Singleton<SaveManager>.Instance().DeleteSaveData(slot);
                    Refresh();
                    RefreshLauncher();
                }, true, null, false);
            });
        }
    }

    /// <summary>
    /// 选择存档，空位新建存档
    /// </summary>
    private void Select(int slot)
    {
        SaveManager saveManager = Singleton<SaveManager>.Instance();
        // An empty slot gets a new save named from its one-based number, for example slot 0
        // becomes Save1.
        if (saveManager.saveDataPack.saveDatas[slot] == null)
        {
            saveManager.CreateSaveData(slot, "Save" + (slot + 1));
            // Tutorial progress is set up on the current save's tutorial list, passed by ref so it
            // can be replaced.
            Singleton<TutorialManager>.Instance().InitTutrialForData(ref saveManager.saveDataPack.GetCurrentData().tutorials);
        }
        else
        {
            saveManager.saveDataPack.currentSaveData = slot;
        }
        // Saved in both branches, so a change of current slot persists as well.
        saveManager.SavePermanentData();
        Hide();
        RefreshLauncher();
    }

    private void RefreshLauncher()
    {
        // The launcher is refreshed only when its panel is found.
        LauncherPanel launcherPanel = Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel);
        if (launcherPanel != null)
        {
            launcherPanel.RefreshButtonActive();
        }
    }
}
