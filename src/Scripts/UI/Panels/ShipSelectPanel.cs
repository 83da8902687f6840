/*
 * Runs the pre-run screen where the player picks a ship, a pilot for that ship and a difficulty,
 * then launches a run. Show reloads the current save, raises unlock notices and collapses the
 * layout to its left column. A ship button's callback, OnSelect, tweens the middle column open,
 * shows a ship preview and fills the talent panel. OnSelectPilot then opens or closes the right
 * column, depending on whether a pilot is chosen. Difficulty is kept in selectDifficulty, capped
 * by the chosen ship's saved difficulty. Show must run before any selection, because OnSelect and
 * the click handlers read the saveData it loads and the saveShipData that OnSelect sets.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.InputSystem.UI;
using TMPro;
using System.Collections.Generic;
using Febucci.UI;
using Febucci.UI.Examples;
using System;

public class ShipSelectPanel : BasePanel
{
    /// <summary>
    /// These references are looked up by child name through GetController on the first Show, and
    /// the null checks there keep them cached after that.
    /// </summary>
    private Button startWanted;
    private TextMeshProUGUI difficultyNum;
    private TextMeshProUGUI difficultyInfoHighest;
    private TextMeshProUGUI difficultyInfo;
    private TextMeshProUGUI demoDifficultyInfo;
    private TextMeshProUGUI talentText;
    public GameObject difficultyObject;
    public GameObject difficultyInfoObject;
    
    /// <summary>
    /// Shown only while the pointer is over DifficultyImage and the selected difficulty is above
    /// zero.
    /// </summary>
    public DifficultyInfoRefresher difficultyInfoRefresher ;

    public SelectableExtension DifficultyImage;
    public ButtonExtension diffLeft;
    public ButtonExtension diffRight;

    /// <summary>
    /// Duration in seconds of the column-width tweens in OnSelect and OnSelectPilot.
    /// </summary>
    private float elementAniTime = 0.5f;

    public SelectableExtension unlockSelectable;
    public BasePanel unlockObj;
    public TextMeshProUGUI unlockText;

    public List<ShipSelectButton> buttons;
    public ButtonSelectGroup buttonSelectGroup;

    /// <summary>
    /// OnUp and OnDown keep this between 0 and difficultyLimit. OnSelect sets it from the ship's
    /// save record.
    /// </summary>
    private int selectDifficulty;
    /// <summary>
    /// Copied from saveShipData.difficulty on each ship selection. Zero hides the whole difficulty
    /// widget.
    /// </summary>
    private int difficultyLimit;

    /// <summary>
    /// saveData is reloaded on every Show. saveShipData is null until a ship is picked, and
    /// OnSelectPilot sets it back to null just before it re-enters OnSelect.
    /// </summary>
    private SaveData saveData;
    private SaveDataShip saveShipData;

    private ShipShowController playerShip;

    private BarController bar;

    public TalentPanel talentPanel;

    public GameObject selectShipsContent;
    public GameObject selectTitle;

    public UIAAHideController talentExtraInfo;

    public UIAAHideController roll;
    public ButtonExtension rollButton;
    public TextMeshProUGUI rollText;

    /// <summary>
    /// Starting local positions, reapplied on every Show. The first ship selection slides the left
    /// title and buttons to leftTitleAfter and leftButtonsAfter.
    /// </summary>
    private Vector3 leftTitleInit = new Vector3(400, 200, 0);
    private Vector3 leftButtonsInit = new Vector3(400, 0, 0);

    public UIAAHideController startContent;
    public ButtonSelectGroup selectGroup;

    public GameObject desAni_1;
    public GameObject desAni_2;

    public TextMeshProUGUI des1;
    public TextMeshProUGUI des2;

    /// <summary>
    /// The three column layout elements. A preferredWidth of zero on element1 or element2 means
    /// that column is collapsed. OnSelect uses element1 at zero to detect the first ship chosen
    /// since Show.
    /// </summary>
    public LayoutElement element0;
    public LayoutElement element1;
    public LayoutElement element2;

    public GameObject leftContent;
    public GameObject centerContent;
    public GameObject rightContent;

    public GameObject centerVline;
    public GameObject rightVline;

    public GameObject leftTitle;
    public GameObject leftButtons;

    public Transform leftTitleAfter;
    public Transform leftButtonsAfter;

    public TextMeshProUGUI totalLV;

    

    private Image selectHead;
    /// <summary>
    /// Captured from the head image the first time it is looked up. RefreshSelectPilot restores it
    /// whenever it receives no pilot.
    /// </summary>
    private Sprite defautHead;
    public ButtonExtension selectButton;

    /// <summary>
    /// Pilot chosen in PilotSelectPanel and handed to talentPanel.RandomPilot on each roll. Show
    /// and each ship selection reset it to null.
    /// </summary>
    private DataPilot rollSelectDataPilot;

    protected override void Awake()
    {
        base.Awake();

        // GameObject.Find only returns active objects, so bar can stay null. Show checks for null
        // before using it.
        if (bar == null)
        {
            GameObject objBar = GameObject.Find("Bar");

            if (objBar != null)
            {
                bar = objBar.GetComponent<BarController>();
            }
        }

        // Hovering the difficulty image swaps the one-line summary for the detailed refresher,
        // through DifInfoShow and DifInfoHide.
        DifficultyImage.AddPointEnter(DifInfoShow);
        DifficultyImage.AddPointExit (DifInfoHide);
    }

    /// <summary>
    /// Rebuilds the whole screen from the current save each time the panel opens. It resets the
    /// layout to a single left column, with no ship, pilot or roll pilot chosen.
    /// </summary>
    public override void Show()
    {
        base.Show();

        des1.text = LeanLocalization.GetTranslationText("ShipSelectPanel/AniDes1");
        des2.text = LeanLocalization.GetTranslationText("ShipSelectPanel/AniDes2");
        // Restarting these components makes the freshly localized description lines play their
        // text effect again on every open.
        des1.GetComponent<SetTextOnEnable>().Restart();
        des2.GetComponent<SetTextOnEnable>().Restart();

        saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        // Clearing this means OnSelect's same-ship check cannot skip the first selection after
        // reopening.
        saveShipData = null;
        CheckUnlockPilot();
        RefreshSelectButton();

        if (difficultyNum == null)
        {
            difficultyNum = GetController<TextMeshProUGUI>("DifficultyNumText");
        }

        if (difficultyInfo == null)
        {
            difficultyInfo = GetController<TextMeshProUGUI>("DifficultyInfo");
        }

        if (difficultyInfoHighest == null)
        {
            difficultyInfoHighest = GetController<TextMeshProUGUI>("DifficultyInfoHighest");
        }

        if (demoDifficultyInfo == null)
        {
            demoDifficultyInfo = GetController<TextMeshProUGUI>("DEMODifficultyText");
        }

        if (startWanted == null)
        {
            startWanted = GetController<Button>("Start");
        }

        if (talentText == null)
        {
            talentText = GetController<TextMeshProUGUI>("TalentText");
        }

        if (selectHead == null)
        {
            selectHead = GetController<Image>("SelectPilotButtonHead");
            defautHead = selectHead.sprite;
        }

        if (selectButton == null)
        {
            selectButton = GetController<ButtonExtension>("SelectPilotButton");
        }

        // Player ship data must exist before OnSelect asks ShipDatasManager for a ship by ID.
        Singleton<ShipDatasManager>.Instance().InitPlayerShipDatas();

        leftTitle.transform.localPosition = leftTitleInit;
        leftButtons.transform.localPosition = leftButtonsInit;

        desAni_1.gameObject.SetActive(true);

        // Turning the left column off and on again fires OnEnable on it and its children, so any
        // enable-driven effects replay.
        leftContent.gameObject.SetActive(false);
        leftContent.gameObject.SetActive(true);

        rightContent.gameObject.SetActive(false);
        rightVline.gameObject.SetActive(false);

        centerContent.gameObject.SetActive(false);
        centerVline.gameObject.SetActive(false);

        // Both columns start collapsed. element1 at zero is the marker OnSelect reads to run its
        // first-selection animation and tutorials.
        element1.preferredWidth = 0;
        element2.preferredWidth = 0;

        selectGroup.ClearSet();

        RollText();
        // Passing null restores the default head sprite and clears the pilot used for rolls.
        RefreshSelectPilot(null);

        if (bar != null)
        {
            bar.gameObject.SetActive(false);
        }

        ShipRefitController.DestroyShipRefit();

        // Demo builds show the same total level under a different localization key.
        if (!Define.demo)
        {
            totalLV.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/TotalLV"), saveData.totalLV);
        }
        else
        {
            totalLV.text = string.Format(LeanLocalization.GetTranslationText("DEMO/LV"), saveData.totalLV);
        }

        CheckDiffLeftAndRight();
        AudioManager.Instance().PlaySound(FilePath.sound + "UI_PanelOpen_BountyLogo", false, null, true);

        // Runs last, after saveData and the text references are ready.
        InitUnlock();
    }

    /// <summary>
    /// Previews what the next account level will unlock. It counts still-locked ships, still-locked
    /// pilots and in-game talents of Type 1 whose unlock level equals totalLV + 1, and writes one
    /// localized line per non-empty group. For example, at totalLV 3 it looks at level 4; if two
    /// ships and one pilot unlock there, the text becomes two lines joined by a newline and the
    /// talent line is left out.
    /// </summary>
    private void InitUnlock()
    {
        // Null marks that no line has been written yet. The joins below rely on it, and OnSelect
        // checks it later to decide whether to enable unlockSelectable.
        unlockText.text = null;

        // At level 0 or at Define.lvLimit no preview is built.
        if (saveData.totalLV == 0 || saveData.totalLV == Define.lvLimit)
        {
            unlockObj.gameObject.SetActive(false);
            unlockSelectable.enabled = false;
            return;
        }

        int lv = saveData.totalLV + 1;
        
        List<int> unlockShipIDs = new List<int>();
        foreach (SaveDataShip shipData in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            if (!shipData.unlock)
            {
                if (DataShipManager.Instance().GetDataByID(shipData.shipID).UnlockLV == lv)
                {
                    unlockShipIDs.Add(shipData.shipID);
                }
            }
        }

        List<DataPilot> dataPilots = new List<DataPilot>();
        foreach (SaveDataPilot savePilot in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataPilots)
        {
            if (!savePilot.unlock)
            {
                DataPilot pilot = DataPilotManager.Instance().GetDataByID(savePilot.ID);
                // Pilots whose save ID has no data entry are skipped.
                if (pilot != null)
                {
                    if (pilot.UnlockLv == lv)
                    {
                        dataPilots.Add(pilot);
                    }
                }
            }
        }

        List<DataTalent> dataTalents = new List<DataTalent>();
        foreach (DataTalent data in DataTalentManager.Instance().GetDataListByInGame(true))
        {
            if (data.Type == 1)
            {
                if (data.UnlockLV == lv)
                {
                    dataTalents.Add(data);
                }
            }
        }
        
        if (unlockShipIDs.Count > 0)
        {
            if (unlockText.text == null)
            {
                unlockText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockShip"), unlockShipIDs.Count);
            }
            else
            {
                unlockText.text = unlockText.text + "\n" + string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockShip"), unlockShipIDs.Count);
            }
        }

        if (dataPilots.Count > 0)
        {
            if (unlockText.text == null)
            {
                unlockText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockPilot"), dataPilots.Count);
            }
            else
            {
                unlockText.text = unlockText.text + "\n" + string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockPilot"), dataPilots.Count);
            }
        }

        if (dataTalents.Count > 0)
        {
            if (unlockText.text == null)
            {
                unlockText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockRandomTalent"), dataTalents.Count);
            }
            else
            {
                unlockText.text = unlockText.text + "\n" + string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/UnlockRandomTalent"), dataTalents.Count);
            }
        }

        // The preview object is shown only if at least one category produced a line.
        if (unlockText.text == null)
        {
            unlockObj.gameObject.SetActive(false);
        }
        else
        {
            unlockObj.gameObject.SetActive(true);
        }

        // Stays disabled here. OnSelect enables it after a ship is chosen, but only if this method
        // produced text.
        unlockSelectable.enabled = false;
    }

    /// <summary>
    /// Pairs each saved ship with the button at the same index and gives it OnSelect as its click
    /// callback. This expects buttons to have at least as many entries as saveDataShips.
    /// </summary>
    private void RefreshSelectButton()
    {
        List<SaveDataShip> saveDataShips = saveData.saveDataShips;
        for (int i = 0; i < saveDataShips.Count; i++)
        {
            buttons[i].Refresh(saveDataShips[i], DataShipManager.Instance().GetDataByID(saveDataShips[i].shipID), OnSelect);
        }
    }
    
    /// <summary>
    /// The roll button is disabled at zero remaining rolls. Roll itself also refuses to run at zero
    /// or below.
    /// </summary>
    public void RollText()
    {
        rollText.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/Roll"), saveData.roll);
        if (saveData.roll == 0)
        {
            rollButton.interactable = false;
        }
        else
        {
            rollButton.interactable = true;
        }
    }

    public override void Hide()
    {
        base.Hide();
        // Removes the ship preview so it does not outlive the panel.
        DestroyShip();
    }

    /// <summary>
    /// Builds the summary's localization key from the difficulty number. For example, 3 gives
    /// "ShipSelectPanel/DiffcultyString_3", formatted with 3 and followed by a newline. At 0 the
    /// summary line is cleared.
    /// </summary>
    private void RefreshDifficulty()
    {
        if (selectDifficulty == 0)
        {
            difficultyInfoHighest.text = null;
        }
        else
        {
            difficultyInfoHighest.text = string.Format(LeanLocalization.GetTranslationText("ShipSelectPanel/DiffcultyString_" + selectDifficulty.ToString()), selectDifficulty) + "\n";
        }

        difficultyNum.text = selectDifficulty.ToString();
    }

    /// <summary>
    /// Does nothing at difficulty 0, so hovering shows no details there. Otherwise it hides the
    /// summary line while the detailed refresher is visible.
    /// </summary>
    public void DifInfoShow()
    {
        if (selectDifficulty > 0)
        {
            difficultyInfoRefresher.Show();
            difficultyInfoRefresher.RefreshDifficultyInfo(selectDifficulty);
            difficultyInfoHighest.gameObject.SetActive(false);
        }
    }

    public void DifInfoHide()
    {
        difficultyInfoRefresher.Hide();
        difficultyInfoHighest.gameObject.SetActive(true);
    }

    /// <summary>
    /// Covers the switch with LoadPanel. Inside its callback the panel hides, the bar is destroyed
    /// and the run starts with the current ship data ID and the selected difficulty.
    /// </summary>
    private void StartGame()
    {
        UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                HideImmediately();

                // Goes through the static BarController.barController rather than the bar field
                // cached in Awake.
                GameObject.Destroy(BarController.barController.gameObject);
                StartWanted(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataID, selectDifficulty);

            }, 0.4f, 0.3f, 0.2f);
        });


    }

    /// <summary>
    /// Dispatches by button name. Start only launches once the selected ship has a current pilot.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        if (btnName == "Start")
        {
            if (saveShipData.currentPilot != null)
            {
                StartGame();
            }
        }
        else if (btnName == "CloseButton")
        {
            // Covers the transition with LoadPanel, then hides this panel and the background and
            // returns to the launcher panel.
            UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    HideImmediately();
                    BackgroundManager.Instance().HideBackground();
                    UIManager.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
                    
                }, 0.25f, 0.25f, 0.2f);
            });
        }
        else if (btnName == "Up")
        {
            OnUp();
        }
        else if (btnName == "Down")
        {
            OnDown();
        }
        else if (btnName == "PilotDicInfoButton")
        {
            UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    UIManager.Instance().ShowPanel<PilotDicInfoPanel>(FilePath.pilotDicInfoPanel, UI_Layer.Middle);
                }, 0.1f, 0.1f, 0.1f);
            });
        }
        else if (btnName == "RollButton")
        {
            Roll();
        }
        else if (btnName == "SelectPilotButton")
        {
            ShowSelectPilotPanel();
        }
    }

    /// <summary>
    /// rerollTime counts up in Update until it reaches rerollLimit. Roll resets it to 0 and refuses
    /// to run again until 0.2 seconds have passed.
    /// </summary>
    private float rerollLimit = 0.2f;
    private float rerollTime;
    private void Update()
    {
        if (rerollTime < rerollLimit)
        {
            rerollTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Raises the difficulty by one up to difficultyLimit. It stores the choice in the ship's
    /// selectHandlyDifficulty so the next selection of that ship restores it. The arrows are
    /// rechecked even when nothing changed.
    /// </summary>
    private void OnUp()
    {
        if (selectDifficulty < difficultyLimit)
        {
            selectDifficulty++;

            if (saveShipData != null)
            {
                saveShipData.selectHandlyDifficulty = selectDifficulty;
            }
            RefreshDifficulty();
        }

        CheckDiffLeftAndRight();
    }

    /// <summary>
    /// Mirrors OnUp, lowering the difficulty by one down to 0 and storing it in the save record.
    /// </summary>
    private void OnDown()
    {
        if (selectDifficulty > 0)
        {
            selectDifficulty--;

            if (saveShipData != null)
            {
                saveShipData.selectHandlyDifficulty = selectDifficulty;
            }
            RefreshDifficulty();
        }
        CheckDiffLeftAndRight();
    }

    /// <summary>
    /// Works out to: left is interactable when selectDifficulty is not 0, and right is interactable
    /// when it is not difficultyLimit. For example, with limit 5 and selection 5, left is on and
    /// right is off; with limit 0, both are off.
    /// </summary>
    private void CheckDiffLeftAndRight()
    {
        if (selectDifficulty == 0 && selectDifficulty == difficultyLimit)
        {
            diffLeft.interactable = false;
            diffRight.interactable = false;
        }
        else if (selectDifficulty != 0 && selectDifficulty == difficultyLimit)
        {
            diffLeft.interactable = true;
            diffRight.interactable = false;
        }
        else if (selectDifficulty == 0 && selectDifficulty != difficultyLimit)
        {
            diffLeft.interactable = false;
            diffRight.interactable = true;
        }
        else
        {
            diffLeft.interactable = true;
            diffRight.interactable = true;
        }
    }

    /// <summary>
    /// Handles a ship button click. The first ship chosen since Show also opens the middle column
    /// and may start tutorials. Every selection then rebuilds the talent panel, picks the pilot
    /// automatically when only one exists, and restores the difficulty widget from the ship's save
    /// record.
    /// </summary>
    private void OnSelect(ButtonSelectGroupMember groupMember, int shipID)
    {
        // Re-clicking the current ship is ignored. OnSelectPilot sets saveShipData to null when it
        // needs this method to run again for the same ship.
        if (saveShipData != null && saveShipData.shipID == shipID)
        {
            return;
        }

        buttonSelectGroup.SetSelected(groupMember);

        PlayerShipData playerShipData = Singleton<ShipDatasManager>.Instance().GetPlayerShipDataByID(shipID);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData = playerShipData;
        ShowShip(playerShipData);

        if (element1.preferredWidth == 0)
        {
            float width = 0;
            float widthEnd = 1920f - element0.minWidth;

            centerContent.gameObject.SetActive(false);
            centerVline.gameObject.SetActive(true);
            // Tweens a local float from 0 to widthEnd over elementAniTime and writes it to
            // element1 on each update. The center content appears only when the tween completes.
            // For example, with element0.minWidth 600 the column grows to 1320.
            DOTween.To(() => { return width; }, (end) => { width = end; }, widthEnd, elementAniTime).OnUpdate(() =>
            {
                element1.preferredWidth = width;
            }).OnComplete(() =>
            {
                centerContent.gameObject.SetActive(true);
            });

            desAni_1.GetComponent<UIAAHideController>().Hide();

            leftTitle.transform.DOLocalMove(leftTitleAfter.localPosition, 0.25f);
            leftButtons.transform.DOLocalMove(leftButtonsAfter.localPosition, 0.25f);

            // Tutorial
            if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_RandomPilot))
            {
                // The first tutorial shows only at totalLV 1 to 4. From 5 upward it is marked over
                // without being shown, and at 0 nothing happens.
                if (saveData.totalLV >= 1)
                {
                    if (saveData.totalLV < 5)
                    {
                        UIManager.Instance().ShowPanel<Tutorial_RandomPilot>(FilePath.tutorial_RandomPilot, UI_Layer.System, (Tutorial_RandomPilot panel) =>
                        {
                            panel.Init(Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_RandomPilot));
                        });
                    }
                    else
                    {
                        Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_RandomPilot).SetOver();
                    }
                }
            }

            // The follow-up tutorial needs the first one finished, totalLV of at least 20, and the
            // clickedSelectPilot flag still false.
            if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_RandomPilot) && saveData.totalLV >= 20)
            {
                if (!Define.systemValue.clickedSelectPilot)
                {
                    if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_RandomPilot2nd))
                    {
                        UIManager.Instance().ShowPanel<Tutorial_RandomPilot2nd>(FilePath.tutorial_RandomPilot2nd, UI_Layer.System, (Tutorial_RandomPilot2nd panel) =>
                        {
                            panel.Init(Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_RandomPilot2nd));
                        });
                    }
                }
            }

            

        }

        // Talent
        talentPanel.gameObject.SetActive(false);
        // The off-on toggle fires the talent panel's OnEnable before Init fills it for the new
        // ship.
        talentPanel.gameObject.SetActive(true);

        // Assigned only after the same-ship check above, because that check compares against the
        // previous ship. Everything below reads the new record.
        saveShipData = saveData.GetSaveDataShip(shipID);
        selectGroup.SetSelected(groupMember);
        talentPanel.Init(saveShipData, OnSelectPilot);

        // The chosen pilot is cleared on every ship selection. A ship with exactly one pilot takes
        // it automatically and hides its select button; with more pilots the player must pick one.
        saveShipData.currentPilot = null;
        if (saveShipData.pilots.Count == 1)
        {
            saveShipData.currentPilot = saveShipData.pilots[0];

            talentPanel.pilotPanels[0].selectButton.gameObject.SetActive(false);
        }
        else
        {
            saveShipData.currentPilot = null;

            talentPanel.pilotPanels[0].selectButton.gameObject.SetActive(true);
            // 如果是第一次选择船只
            if (element1.preferredWidth == 0)
            {
                talentPanel.pilotPanels[1].selectButton.gameObject.SetActive(true);

                // Runs on MonoManager so the reselect happens two frames later, after the panel
                // has laid out, to put focus on the second pilot's button.
                Singleton<MonoManager>.Instance().StartCoroutine(UIControllerManager.Instance().ReselectSelectableNextNextFrame(talentPanel.pilotPanels[1].selectButton));
            }
        }
        // Opens the right column if a pilot was set above, or collapses it otherwise.
        OnSelectPilot();

        SetTalentExtraInfo();

        difficultyLimit = saveShipData.difficulty;

        // A remembered manual difficulty is restored if it is within Define.difficultyLimit;
        // otherwise the ship's own difficulty is used. For example, a remembered 2 is kept
        // whenever the global limit is 2 or more.
        if (saveShipData.selectHandlyDifficulty <= Define.difficultyLimit)
        {
            selectDifficulty = saveShipData.selectHandlyDifficulty;
        }
        else
        {
            selectDifficulty = saveShipData.difficulty;
        }
        
        if (difficultyLimit == 0)
        {
            difficultyObject.gameObject.SetActive(false);
        }
        else
        {
            difficultyObject.gameObject.SetActive(true);
        }

        // The demo note appears only in demo builds and only once the account level is above 0.
        if (Define.demo && saveData.totalLV > 0)
        {
            demoDifficultyInfo.gameObject.SetActive(true);
        }
        else
        {
            demoDifficultyInfo.gameObject.SetActive(false);
        }

        CheckDiffLeftAndRight();
        RefreshDifficulty();
        RefreshSelectPilot(null);

        // The unlock preview is hidden once a ship is chosen. unlockSelectable is enabled only
        // when InitUnlock produced text.
        if (unlockObj.gameObject.activeSelf)
        {
            unlockObj.gameObject.SetActive(false);
        }

        if (unlockText.text != null)
        {
            unlockSelectable.enabled = true;
        }
    }

    /// <summary>
    /// The extra talent info and the roll controls are visible only when the ship offers several
    /// pilots and none is chosen yet.
    /// </summary>
    private void SetTalentExtraInfo()
    {
        if (saveShipData.pilots.Count == 1)
        {
            talentExtraInfo.Hide();
            roll.Hide();
        }
        else
        {
            if (saveShipData.currentPilot != null)
            {
                talentExtraInfo.Hide();
                roll.Hide();
            }
            else
            {
                talentExtraInfo.Show();
                roll.Show();
            }
        }
    }

    /// <summary>
    /// Called by the talent panel when the pilot choice changes, and directly by OnSelect. With a
    /// pilot it tweens the right column from 0 to full width; without one it tweens it back to 0 if
    /// it is open. While a tween runs, the talent and ship buttons are locked, and on completion
    /// only unlocked ship buttons are re-enabled.
    /// </summary>
    private void OnSelectPilot()
    {
        if (saveShipData.currentPilot != null)
        {
            // 选定Pilot
            float width = 0;
            float widthEnd = 1920f - element0.minWidth;

            rightContent.gameObject.SetActive(false);
            rightVline.gameObject.SetActive(true);

            talentPanel.DisableButtons();
            foreach (ShipSelectButton button in buttons)
            {
                button.buttonExtension.interactable = false;
            }

            // Starts from 0 each time, so picking a pilot always animates the column open from
            // collapsed.
            DOTween.To(() => { return width; }, (end) => { width = end; }, widthEnd, elementAniTime).OnUpdate(() =>
            {
                element2.preferredWidth = width;
            }).OnComplete(() =>
            {

                talentPanel.EnableButtons();
                foreach (ShipSelectButton button in buttons)
                {
                    if (button.saveDataShip.unlock)
                    {
                        button.buttonExtension.interactable = true;
                    }
                }
                rightContent.gameObject.SetActive(true);

                AudioManager.Instance().PlaySound(FilePath.sound + "UI_PanelOpen_BountyLogo", false, null, true);
            });

            // Event Panel额外判断
            if (saveShipData.currentPilot.ID == 10036 || saveShipData.currentPilot.randomTalentIDs.Contains(50036))
            {
                PlayerShipData newShipData = Singleton<ShipDatasManager>.Instance().GetPlayerShipDataByID(saveShipData.shipID);

                if (newShipData.dataID == 7)
                {
                    newShipData.ResetDataID(10001);
                }
                else if (newShipData.dataID == 77)
                {
                    newShipData.ResetDataID(10002);
                }

                ShowShip(newShipData);
            }
        }
        else
        {
            // A column that is already at zero width skips the collapse tween, so the buttons are
            // not locked for nothing.
            if (element2.preferredWidth != 0)
            {
                float Width = element2.preferredWidth;
                talentPanel.DisableButtons();
                foreach (ShipSelectButton button in buttons)
                {
                    button.buttonExtension.interactable = false;
                }

                DOTween.To(() => { return Width; }, (end) => { Width = end; }, 0, elementAniTime)
                                    .OnUpdate(() =>
                                    {
                                        element2.preferredWidth = Width;
                                    })
                                    .OnComplete(() =>
                                    {
                                        talentPanel.EnableButtons();
                                        foreach (ShipSelectButton button in buttons)
                                        {
                                            if (button.saveDataShip.unlock)
                                            {
                                                button.buttonExtension.interactable = true;
                                            }
                                        }

                                        rightVline.gameObject.SetActive(false);
                                    });
            }

            rightContent.GetComponent<UIAAHideController>().Hide();
            // If a ship is still selected but its data ID was changed from the saved ship ID, the
            // ID is reset and saveShipData is nulled so the same-ship check lets OnSelect run
            // again, rebuilding the ship view for the same button.
            if (selectGroup.currentIndex != -1)
            {
                // Event Panel额外判断
                if (saveShipData.shipID != Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataID)
                {
                    Singleton<ShipDatasManager>.Instance().currentPlayerShipData.ResetDataID(saveShipData.shipID);
                    saveShipData = null;
                    OnSelect(selectGroup.GetCurrentSelect(), Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataID);
                }
            }
        }
        SetTalentExtraInfo();

        CheckDiffLeftAndRight();
    }

    /// <summary>
    /// Spends one roll, after the debounce and remaining-roll checks. It counts the roll for
    /// achievement 15001 and the ship's statistics, regenerates the pilot list through the talent
    /// panel (optionally with the pilot from PilotSelectPanel), then refreshes the pilot panels and
    /// the roll counter.
    /// </summary>
    private void Roll()
    {
        if (rerollTime < rerollLimit)
        {
            return;
        }

        if (saveData.roll <= 0)
        {
            return;
        }
        rerollTime = 0;

        saveData.roll--;
        AchievementManager.Instance().AddCount(15001, 1);
        StatisticManager.Instance().AddCount(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID, (StatisticData data) =>
        {
            data.rerollTimes++;
        });

        // Cleared before RandomPilot, which refills this same list, and which RefreshPilotPanel
        // then reads.
        saveShipData.pilots.Clear();

        talentPanel.RandomPilot(saveShipData, rollSelectDataPilot);
        talentPanel.RefreshPilotPanel(saveShipData.pilots);
        RollText();

        // Closes any open item tooltip, which may describe a pilot that no longer exists.
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    /// <summary>
    /// Prepares a run. It loads the start background, clears items and treasures, and replaces the
    /// global DefineValue. It then derives the advance settings from the difficulty level, builds
    /// the three phase tables with their names and icons, and hands the current ship data, the
    /// chosen pilot and both settings objects to WantedManager.
    /// </summary>
    private void StartWanted(int shipID, int advanceLV)
    {
        // 获取进阶条件（Boss，Part）
        BackgroundManager.Instance().LoadBackground("Background_Start");
        ItemManager.Instance().ClearItem();
        ItemManager.Instance().ClearTreasure();

        Define.defineValue = new DefineValue();

        ProcessAdvance processAdvance = new ProcessAdvance(advanceLV);

        // 进阶条件 -> Phase生成器
        WantedPhases wantedPhases = new WantedPhases();

        // The two tables differ only in the third phase, which gets one extra entry when
        // advance_extraboss is set.
        if (processAdvance.advance_extraboss == false)
        {
            wantedPhases.InitPhase(
            new List<int>[]
            {
                //第一阶段
                new List<int>(){ 11, 12, 101, 1001 },// Monster, Event, Btn_1, Price_1

                //第二阶段
                new List<int>(){21, 22, 201, 2001},  // Mosnter2, Event2, Btn_2, Price_2

                //第三阶段
                new List<int>(){31,32,301,3001}      // Monster3, Event3, Btn_3, Price_3
            });
        }
        else
        {
            wantedPhases.InitPhase(
            new List<int>[]
            {
                //第一阶段
                new List<int>(){ 11, 12, 101, 1001 },// Monster, Event, Btn_1, Price_1

                //第二阶段
                new List<int>(){21, 22, 201, 2001},  // Mosnter2, Event2, Btn_2, Price_2

                //第三阶段
                new List<int>(){31,32,301,4001,3001}      // Monster3, Event3, Btn_4, Boss_3, Price_3
            });
        }



        // The three names and both icon arrays below are index-aligned with the three phases
        // above.
        wantedPhases.InitPhaseName(new string[]
        {
            "ProcessOverPanel/PhaseLV_1",
            "ProcessOverPanel/PhaseLV_2",
            "ProcessOverPanel/PhaseLV_3"
        });

        wantedPhases.InitBannerPhaseIcon("CommonTips/BannerPanel/Phase", new string[]
        {
            "hunter_lv1",
            "hunter_lv2",
            "hunter_lv3"
        });

        wantedPhases.InitPromotePhaseIcon(new string[]
        {
            "UI_panel_promotion_lv1",
            "UI_panel_promotion_lv2",
            "UI_panel_promotion_lv3"
        });

        // 生成Wanted
        WantedManager.Instance().Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, saveShipData.currentPilot, processAdvance, wantedPhases);
    }

    /// <summary>
    /// Replaces the ship preview. It loads the ship prefab, adds a controller, attaches the ship's
    /// shadow sprite, and slides the ship in along x from -15 to -7 over 0.25 seconds. The entry
    /// sound plays even when no new preview is created.
    /// </summary>
    private void ShowShip(ShipData shipData)
    {
        DestroyShip();

        if (playerShip == null)
        {
            playerShip = ResourcesManager.Instance().Load<GameObject>(FilePath.shipResources).AddComponent<ShipShowController>();
            playerShip.InitController(shipData);

            DataShip dataShip = DataShipManager.Instance().GetDataByID(shipData.dataID);
            GameObject shadow = ResourcesManager.Instance().Load<GameObject>(FilePath.shipSelectSpriteShadow);
            shadow.transform.SetParent(playerShip.shipVisual.shipMod.shipSpriteCenter, false);
            shadow.transform.localPosition = Vector3.zero;
            // A negative x scale mirrors the shadow horizontally, and 1.1 enlarges it by ten
            // percent on each axis.
            shadow.transform.localScale = new Vector3(-1.1f, 1.1f, 1.1f);
            shadow.GetComponent<SpriteRenderer>().sprite = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteWanted + dataShip.ShadowSprite);

            // 播放飞行动画
            Vector3 start = new Vector3(-15, -0.25f);
            Vector3 end = new Vector3(-7, -0.25f);

            playerShip.transform.position = start;

            ShipShowController.shipController.transform.DOMove(end, 0.25f).SetEase(Ease.InSine);
        }

        AudioManager.Instance().PlaySound(FilePath.sound + "UI_SelectShipIn", false, null, true);
    }

    /// <summary>
    /// Uses DestroyImmediate so the old preview is gone before ShowShip creates its replacement in
    /// the same frame.
    /// </summary>
    private void DestroyShip()
    {
        if (ShipShowController.shipController != null)
        {
            DestroyImmediate(ShipShowController.shipController.gameObject);
        }
    }

    /// <summary>
    /// Opens the pilot picker for the current save ship. The picker returns its choice through
    /// RefreshSelectPilot.
    /// </summary>
    public void ShowSelectPilotPanel()
    {
        UIManager.Instance().ShowPanel<PilotSelectPanel>(FilePath.pilotSelectPanel, UI_Layer.Top, (PilotSelectPanel panel) =>
        {
            panel.Init(RefreshSelectPilot, Singleton<SaveManager>.Instance().GetCurrentSaveShipData().shipID);
        });
    }

    /// <summary>
    /// Shows the chosen pilot's portrait, or the default head for null, and remembers the pilot for
    /// later rolls.
    /// </summary>
    private void RefreshSelectPilot(DataPilot dataPilot)
    {
        if (dataPilot == null)
        {
            selectHead.sprite = defautHead;
        }
        else
        {
            selectHead.sprite = ResourcesManager.Instance().Load<Sprite>(dataPilot.Sprite);
        }

        rollSelectDataPilot = dataPilot;
    }

    /// <summary>
    /// Raises the unlock panel for anything already earned. That means the pilots returned by
    /// Pilot.UnlockByLv, plus locked ships whose unlock level is at or below the current total
    /// level. This differs from InitUnlock, which looks only at the next level. The panel opens
    /// only if either list is non-empty, and it always gets an empty talent list.
    /// </summary>
    private void CheckUnlockPilot()
    {
        List<DataPilot> dataPilots = Pilot.UnlockByLv();

        List<int> unlockShipIDs = new List<int>();
        foreach (SaveDataShip shipData in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            if (!shipData.unlock)
            {
                if (DataShipManager.Instance().GetDataByID(shipData.shipID).UnlockLV <= saveData.totalLV)
                {
                    unlockShipIDs.Add(shipData.shipID);
                }
            }
        }

        if (dataPilots.Count > 0 || unlockShipIDs.Count > 0)
        {
            UIManager.Instance().ShowPanel<ProcessOverUnlockPanel>(FilePath.processOverUnlockPanel, UI_Layer.System, (ProcessOverUnlockPanel panel) =>
            {
                panel.Init(unlockShipIDs, dataPilots, new List<DataTalent>());
            });
        }
    }
}
