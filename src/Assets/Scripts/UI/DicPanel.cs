/*
 * Shows, for each ship, which attack and support units and which treasures exist and which of them
 * the save has unlocked, grouped by rarity. Show fills the rarity labels and selects a default
 * ship. Every ship selection, whether from Show or from a ship button, loads that ship's save
 * entry, rebuilds the unlock lists in SetUnlockList, and then redraws the unit and treasure grids.
 * Grid cells are pooled per rarity across selections: they are added when needed and surplus ones
 * are hidden, never destroyed. The upgrade toggle switches the unit grid between level-1 and
 * level-2 entries without rebuilding the lists.
 */
using DG.Tweening;
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 字典界面
/// </summary>
public class DicPanel : BasePanel
{
    #region 显示部件所属星星
    /// <summary>
    /// 部件的三个稀有度
    /// </summary>
    public List<Transform> rareBases;
    /// <summary>
    /// 宝物的稀有度分组
    /// </summary>
    public List<Transform> treasureRareBases;

    /// <summary>
    /// 攻击/辅助 部件描述
    /// </summary>
    private List<List<ShowCaseUnitCell>> itemCells_rares = new List<List<ShowCaseUnitCell>>();
    /// <summary>
    /// 攻击
    /// </summary>
    private List<List<UnlockUnitData>> unlockList_rares_cannon = new List<List<UnlockUnitData>>();
    /// <summary>
    /// 辅助
    /// </summary>
    private List<List<UnlockUnitData>> unlockList_rares_support = new List<List<UnlockUnitData>>();
    /// <summary>
    /// 攻击
    /// </summary>
    private List<List<UnlockUnitData>> unlockLVUpList_rares_cannon = new List<List<UnlockUnitData>>();
    /// <summary>
    /// 辅助
    /// </summary>
    private List<List<UnlockUnitData>> unlockLVUpList_rares_support = new List<List<UnlockUnitData>>();

    /// <summary>
    /// 宝物描述
    /// </summary>
    private List<List<ShowCaseTreasureCell>> treasureCells_rares = new List<List<ShowCaseTreasureCell>>();
    /// <summary>
    /// Treasure slots share their index with treasureRareBases: 0 to 2 by rarity, 3 for GainType 2
    /// treasures and 4 for talent-only ones. The slots are rebuilt on every ship selection.
    /// </summary>
    private List<List<UnlockDataTreasure>> unlockTreasureList_rares = new List<List<UnlockDataTreasure>>();
    #endregion

    /// <summary>
    /// 升级按钮
    /// </summary>
    private Toggle toggle = null;

    /// <summary>
    /// 存档中船的数据
    /// </summary>
    private SaveDataShip currentSaveDataShip;

    #region 缩写显示相关
    /// <summary>
    /// Rarity legend labels and backgrounds for the unit grid; Show fills them with the coloured
    /// strings built in Awake.
    /// </summary>
    public TextMeshProUGUI unitWhite;
    public TextMeshProUGUI unitBlue;
    public TextMeshProUGUI unitPurple;
    public Image unitWhiteBackground;
    public Image unitBlueBackground;
    public Image unitPurpleBackground;

    /// <summary>
    /// Legend for the treasure grid, which adds the event and talent groups to the three rarities.
    /// </summary>
    public TextMeshProUGUI treasureWhite;
    public TextMeshProUGUI treasureBlue;
    public TextMeshProUGUI treasurePurple;
    public TextMeshProUGUI treasureEvent;
    public TextMeshProUGUI treasureTalent;
    public Image treasureWhiteBackground;
    public Image treasureBlueBackground;
    public Image treasurePurpleBackground;
    public Image treasureEventBackground;
    public Image treasureTalentBackground;

    /// <summary>
    /// Receive the unlocked/total counts that SetUnlockList writes at its end.
    /// </summary>
    public TextMeshProUGUI unitText;
    public TextMeshProUGUI treasureText;

    /// <summary>
    /// Button i is bound to save ship i, so this list needs at least as many entries as the save
    /// has ships.
    /// </summary>
    public List<ShipSelectButton> buttons;
    public ButtonSelectGroup selectGroup;
    #endregion

    #region 屏蔽缩写
    public GameObject block;
    /// <summary>
    /// Coloured, localized legend strings built once in Awake and reused by every Show.
    /// </summary>
    string white = string.Empty;
    string blue = string.Empty;
    string purple = string.Empty;
    string eventTreasure = string.Empty;
    string talentTreasure = string.Empty;
    #endregion

    protected override void Awake()
    {
        base.Awake();
        // Translation happens only here, so a language change after Awake is not reflected in
        // these legend strings.
        white = RareColor.GetColorForm(RareColor.rareColor_0String, LeanLocalization.GetTranslationText("DicPanel/White"));
        blue = RareColor.GetColorForm(RareColor.rareColor_1String, LeanLocalization.GetTranslationText("DicPanel/Blue"));
        purple = RareColor.GetColorForm(RareColor.rareColor_2String,LeanLocalization.GetTranslationText("DicPanel/Purple"));
        eventTreasure = RareColor.GetColorForm(RareColor.importentYellow, LeanLocalization.GetTranslationText("DicPanel/Event"));
        talentTreasure = RareColor.GetColorForm(RareColor.talentName, LeanLocalization.GetTranslationText("DicPanel/Talent"));
    }

    public override void Show()
    {
        base.Show();
        UIManager.Instance().HidePanelsImmediately(this, FilePath.dicBasePanel);

        RefreshSelectButton();

        // Must be fetched before the OnSelect call below, which reads toggle.isOn.
        toggle = GetController<Toggle>("Toggle");

        // Legend text is reassigned on every Show, and the backgrounds take their colours from
        // RareColor's dictionary palette.
        unitWhite.text = white;
        unitWhiteBackground.color = RareColor.dic_rare_0;
        unitBlue.text = blue;
        unitBlueBackground.color = RareColor.dic_rare_1;
        unitPurple.text = purple;
        unitPurpleBackground.color = RareColor.dic_rare_2;

        treasureWhite.text = white;
        treasureWhiteBackground.color = RareColor.dic_rare_0;
        treasureBlue.text = blue;
        treasureBlueBackground.color = RareColor.dic_rare_1;
        treasurePurple.text = purple;
        treasurePurpleBackground.color = RareColor.dic_rare_2;
        treasureEvent.text = eventTreasure;
        treasureEventBackground.color = RareColor.dic_event;
        treasureTalent.text = talentTreasure;
        treasureTalentBackground.color = RareColor.dic_talent;

        // Selects the first button and ship ID 7 by default, whichever ship was shown last time.
        OnSelect(0, 7);
    }

    /// <summary>
    /// 刷新按钮
    /// </summary>
    private void RefreshSelectButton()
    {
        var save = SaveManager.Instance().saveDataPack.GetCurrentData().saveDataShips;
        for (int i = 0; i < save.Count; i++)
        {
            // Each button gets the save entry, the matching static ship data and OnSelect as its
            // selection handler.
            buttons[i].Refresh(save[i], DataShipManager.Instance().GetDataByID(save[i].shipID), OnSelect);
        }
    }

    /// <summary>
    /// 显示解锁情况
    /// </summary>
    private void SetUnlockList(int shipID)
    {
        var saveData = SaveManager.Instance().saveDataPack.GetCurrentData();

        // Reads currentSaveDataShip, so OnSelect must set it first. An entry counts as unlocked
        // when its UnlockLV is at most this level: a ship at lv 3 unlocks UnlockLV 1 to 3 but not
        // 4.
        var lv = currentSaveDataShip.lv;
        //攻击数量
        var totalAttCount = 0;
        //获得的攻击数量
        var lockAttCount = 0;
        //辅助数量
        var totalSupCount = 0;
        //获得的辅助数量
        var lockSupCount = 0;

        // The data lists are rebuilt from scratch for each ship. itemCells_rares grows to three
        // lists only once and keeps its cells as a pool across calls.
        unlockList_rares_cannon.Clear();
        unlockList_rares_support.Clear();
        unlockLVUpList_rares_cannon.Clear();
        unlockLVUpList_rares_support.Clear();
        for (int i = 0; i < 3; i++)
        {
            if (itemCells_rares.Count < 3)
            {
                itemCells_rares.Add(new List<ShowCaseUnitCell>());
            }
            unlockList_rares_cannon.Add(new List<UnlockUnitData>());
            unlockList_rares_support.Add(new List<UnlockUnitData>());
            unlockLVUpList_rares_cannon.Add(new List<UnlockUnitData>());
            unlockLVUpList_rares_support.Add(new List<UnlockUnitData>());
        }
        // Only units that list this ship in Pros and have GainType 0 or 4 are shown; units with
        // any other gain type are skipped.
        var list = DataShipUnitManager.Instance().GetDataListByInGame(true);
        foreach (var data in list)
        {
            if (data.Pros.Contains(shipID))
            {
                if (data.GainType == 0 || data.GainType == 4)
                {
                    var unlock = data.UnlockLV <= lv;
                    // The totals count only level-1 units, so a level-2 variant does not add a
                    // second entry to the unitText count.
                    if (data.Lv == 1)
                    {
                        totalAttCount++;
                        if (unlock)
                        {
                            lockAttCount++;
                        }
                    }
                    // Type 1 goes to the attack lists and every other type goes to support.
                    // data.Rare indexes the three rarity slots, so it has to be 0 to 2.
                    if (data.Lv == 1)
                    {
                        if (data.Type == 1)
                        {
                            unlockList_rares_cannon[data.Rare].Add(new UnlockUnitData(new UnitData(data), unlock));
                        }
                        else
                        {
                            unlockList_rares_support[data.Rare].Add(new UnlockUnitData(new UnitData(data), unlock));
                        }
                    }
                    else if (data.Lv == 2)
                    {
                        if (data.Type == 1)
                        {
                            unlockLVUpList_rares_cannon[data.Rare].Add(new UnlockUnitData(new UnitData(data), unlock));
                        }
                        else
                        {
                            unlockLVUpList_rares_support[data.Rare].Add(new UnlockUnitData(new UnitData(data), unlock));
                        }
                    }
                }
            }
        }

        // The slot count follows treasureRareBases; slots 3 and 4 are used below, so it needs at
        // least five entries.
        unlockTreasureList_rares.Clear();
        for (int i = 0; i < treasureRareBases.Count; i++)
        {
            if (treasureCells_rares.Count < treasureRareBases.Count)
            {
                treasureCells_rares.Add(new List<ShowCaseTreasureCell>());
            }
            unlockTreasureList_rares.Add(new List<UnlockDataTreasure>());
        }
        var treasureList = DataTreasureManager.Instance().GetDataListByInGame(true);
        foreach (var data in treasureList)
        {
            if (data.Pros.Contains(shipID))
            {
                // A treasure also needs its ID in the save's treasuresAdded, so reaching UnlockLV
                // alone does not unlock it.
                var unlock = data.UnlockLV <= lv && saveData.treasuresAdded.Contains(data.ID);
                // Non-talent treasures with GainType 0, 1 or 4 go to their rarity slot, and those
                // with GainType 2 go to slot 3. Talent-only treasures go to slot 4, and only with
                // GainType 0, 1 or 4. All of these count toward the treasure totals.
                if (data.OnlyTalent == 0)
                {
                    if (data.GainType == 0 || data.GainType == 1 || data.GainType == 4)
                    {
                        totalSupCount++;
                        if (unlock)
                        {
                            lockSupCount++;
                        }
                        unlockTreasureList_rares[data.Rare].Add(new UnlockDataTreasure(data, unlock));
                    }
                    else if (data.GainType == 2)
                    {
                        totalSupCount++;
                        if (unlock)
                        {
                            lockSupCount++;
                        }
                        unlockTreasureList_rares[3].Add(new UnlockDataTreasure(data, unlock));
                    }
                }
                else
                {
                    if (data.GainType == 0 || data.GainType == 1 || data.GainType == 4)
                    {
                        totalSupCount++;
                        if (unlock)
                        {
                            lockSupCount++;
                        }
                        unlockTreasureList_rares[4].Add(new UnlockDataTreasure(data, unlock));
                    }
                }
            }
        }
        // Slots 3 and 4 mix rarities, so they are sorted by Rare and then by ID; for example (Rare
        // 1, ID 9) comes before (Rare 2, ID 3). Slots 0 to 2 keep the data manager's order.
        unlockTreasureList_rares[3].Sort((p1, p2) => 
        {
            if (p1.dataTreasure.Rare != p2.dataTreasure.Rare)
            {
                return p1.dataTreasure.Rare.CompareTo(p2.dataTreasure.Rare);
            }
            return p1.dataTreasure.ID.CompareTo(p2.dataTreasure.ID);
        });
        unlockTreasureList_rares[4].Sort((p1, p2) =>
        {
            if (p1.dataTreasure.Rare != p2.dataTreasure.Rare)
            {
                return p1.dataTreasure.Rare.CompareTo(p2.dataTreasure.Rare);
            }
            return p1.dataTreasure.ID.CompareTo(p2.dataTreasure.ID);
        });


        // Both counters use the same localized format, with the unlocked count first and the total
        // second; 4 unlocked out of 10 passes 4 and 10.
        unitText.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), lockAttCount,totalAttCount);
        treasureText.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), lockSupCount, totalSupCount);
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "CloseButton":
                // Leaves through the loading-panel transition in Close rather than hiding at once.
                Close();
                break;
        }
    }

    /// <summary>
    /// Selection by button index, used from Show. The overload below takes the group member
    /// instead, and both run the same steps: load the save entry, rebuild the lists, then redraw
    /// both grids with the current toggle state.
    /// </summary>
    private void OnSelect(int index, int shipID)
    {
        selectGroup.SetSelected(index);
        currentSaveDataShip = SaveManager.Instance().saveDataPack.GetCurrentData().GetSaveDataShip(shipID);
        SetUnlockList(shipID);
        RefreshInventory(toggle.isOn);
        RefreshTreasureInventory(toggle.isOn);
    }

    private void OnSelect(ButtonSelectGroupMember groupMember, int shipID)
    {
        selectGroup.SetSelected(groupMember);
        currentSaveDataShip = SaveManager.Instance().saveDataPack.GetCurrentData().GetSaveDataShip(shipID);
        SetUnlockList(shipID);
        RefreshInventory(toggle.isOn);
        RefreshTreasureInventory(toggle.isOn);
    }

    /// <summary>
    /// 刷新描述部件列表
    /// </summary>
    /// <param name="isUpgrade"></param>
    private void RefreshInventory(bool isUpgrade)
    {
        var cannonTotalCount = 0;
        var supportTotalCount = 0;
        // For each of the three rarities, builds one list with the attack entries first and then
        // the support entries. These come from the level-2 lists when isUpgrade is set and from
        // the level-1 lists otherwise.
        for (int i = 0; i < 3; i++)
        {
            var cannonCount = 0;
            var supportCount = 0;
            List<UnlockUnitData> datas = new List<UnlockUnitData>();
            if (isUpgrade)
            {
                foreach (var data in unlockLVUpList_rares_cannon[i])
                {
                    datas.Add(data);
                    cannonCount++;
                }
                foreach (var data in unlockLVUpList_rares_support[i])
                {
                    datas.Add(data);
                    supportCount++;
                }
            }
            else
            {
                foreach (var data in unlockList_rares_cannon[i])
                {
                    datas.Add(data);
                    cannonCount++;
                }
                foreach (var data in unlockList_rares_support[i])
                {
                    datas.Add(data);
                    supportCount++;
                }
            }

            // These totals feed only the debug log at the end.
            cannonTotalCount += cannonCount;
            supportTotalCount += supportCount;

            // Pooled cells are reused in order: the first datas.Count cells are refreshed and
            // shown and the rest are hidden. With 5 cells and 3 entries, cells 0 to 2 are
            // refreshed and 3 and 4 hidden. With 2 cells and 4 entries, both are refreshed and two
            // more are created below.
            if (itemCells_rares[i].Count >= datas.Count)
            {
                for (int j = 0; j < itemCells_rares[i].Count; j++)
                {
                    if (j < datas.Count)
                    {
                        itemCells_rares[i][j].Refresh(datas[j].unitData, datas[j].unlock);
                        itemCells_rares[i][j].gameObject.SetActive(true);
                    }
                    else
                    {
                        itemCells_rares[i][j].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int j = 0; j < itemCells_rares[i].Count; j++)
                {
                    if (j < datas.Count)
                    {
                        itemCells_rares[i][j].Refresh(datas[j].unitData, datas[j].unlock);
                        itemCells_rares[i][j].gameObject.SetActive(true);
                    }
                    else
                    {
                        itemCells_rares[i][j].gameObject.SetActive(false);
                    }
                }
                // New cells are loaded from FilePath.unitCell and given a ShowCaseUnitCell. Each
                // is parented to this rarity's base with local values kept and its scale reset to
                // one.
                for (int j = itemCells_rares[i].Count; j < datas.Count; j++)
                {
                    itemCells_rares[i].Add(ResourcesManager.Instance().Load<GameObject>(FilePath.unitCell).AddComponent<ShowCaseUnitCell>());
                    itemCells_rares[i][j].showDir = ShowDir.up;
                    itemCells_rares[i][j].transform.SetParent(rareBases[i], false);
                    itemCells_rares[i][j].transform.localScale = Vector3.one;
                    itemCells_rares[i][j].Refresh(datas[j].unitData, datas[j].unlock);
                }
            }
        }
        DebugLog.Log("攻击部件总数 : " + cannonTotalCount.ToString());
        DebugLog.Log("辅助部件总数 : " + supportTotalCount.ToString());
    }

    /// <summary>
    /// Uses the same pooled-cell scheme as RefreshInventory for each treasure slot, parenting new
    /// cells under treasureRareBases.
    /// </summary>
    private void RefreshTreasureInventory(bool isUpgrade)
    {
        for (int i = 0; i < treasureRareBases.Count; i++)
        {            
            List<UnlockDataTreasure> datas = new List<UnlockDataTreasure>();
            foreach (var data in unlockTreasureList_rares[i])
            {
                datas.Add(data);
            }

            if (treasureCells_rares[i].Count >= datas.Count)
            {
                for (int j = 0; j < treasureCells_rares[i].Count; j++)
                {
                    if (j < datas.Count)
                    {
                        treasureCells_rares[i][j].Refresh(datas[j].dataTreasure, datas[j].unlock);
                        treasureCells_rares[i][j].gameObject.SetActive(true);
                    }
                    else
                    {
                        treasureCells_rares[i][j].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int j = 0; j < treasureCells_rares[i].Count; j++)
                {
                    if (j < datas.Count)
                    {
                        treasureCells_rares[i][j].Refresh(datas[j].dataTreasure,datas[j].unlock);
                        treasureCells_rares[i][j].gameObject.SetActive(true);
                    }
                    else
                    {
                        treasureCells_rares[i][j].gameObject.SetActive(false);
                    }
                }
                for (int j = treasureCells_rares[i].Count; j < datas.Count; j++)
                {
                    // New treasure cells are loaded from FilePath.itemTreasureCell and given a
                    // ShowCaseTreasureCell.
                    treasureCells_rares[i].Add(ResourcesManager.Instance().Load<GameObject>(FilePath.itemTreasureCell).AddComponent<ShowCaseTreasureCell>());                                       
                    treasureCells_rares[i][j].showDir = ShowDir.up;
                    treasureCells_rares[i][j].transform.SetParent(treasureRareBases[i], false);
                    treasureCells_rares[i][j].transform.localScale = Vector3.one;
                    treasureCells_rares[i][j].Refresh(datas[j].dataTreasure, datas[j].unlock);
                }
            }
        }
    }

    private void Close()
    {
        // Opens the loading panel on the overlay layer first. This panel hides only once the
        // loading panel is shown, and the loading panel's completion callback passes this panel to
        // UIManager.ShowAllPanel. The three timing values go to LoadPanel.Init unchanged.
        UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            Hide();
            loadPanel.Init(() =>
            {
                UIManager.Instance().ShowAllPanel(this);
            }, 0.2f, 0.1f, 0.2f);
        }, false);
    }

    protected override void OnValueChanged(string toggleName, bool value)
    {
        // Only the control named "Toggle" reacts, and it redraws only the unit grid. SetUnlockList
        // already built both level variants, so nothing needs rebuilding.
        if (toggleName == "Toggle")
        {
            RefreshInventory(value);
        }
    }
}
