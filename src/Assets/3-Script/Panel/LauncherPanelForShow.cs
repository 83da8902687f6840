/*
 * Drives the launcher menu: it picks the start button's label, routes each button click to another
 * panel, and offers debug paths that start a quick battle or a configured run. Awake caches the
 * controls, and Show checks the current save's version before it refreshes the labels. OnClick
 * compares the button name against fixed strings, and most branches open a LoadPanel whose
 * callback does the actual switch. The debug "player ground" path shares cStrings, currentC and
 * cImages: PlayerGroundInit fills them from an input field, and PlayerGroundStart reads
 * cStrings[currentC], so Init has to run first. Update relabels the start button every frame from
 * files on disk.
 */
#define ENABLE_DEBUG_LOG
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using TMPro;
using System.Linq;
using UnityEngine.Rendering.VirtualTexturing;
using Lean.Localization;

public class LauncherPanelForShow : BasePanel
{
    /// <summary>
    /// Root of the persistent data folder; GetCurrentPath and GetCurrentPathProcess build per-save
    /// paths under its "/Save/" subfolder.
    /// </summary>
    string pathlog;

    /// <summary>
    /// The existence of this file is what Continue and Update check before they look at the current
    /// save at all.
    /// </summary>
    string dataPath;
    Button continueButton;
    Button giveUpButton;
    Button dicButton;
    LeanLocalizedTextMeshProUGUI startGame;
    Button historyButton;

    LeanLocalizedTextMeshProUGUI newGameText;

    /// <summary>
    /// One image per entry of cStrings, in the same order, so index i of cImages matches index i of
    /// cStrings.
    /// </summary>
    List<Image> cImages = new List<Image>();
    string[] cStrings;
    /// <summary>
    /// Index into cStrings of the entry that PlayerGroundStart will run; RefreshCImage tints the
    /// images before this index.
    /// </summary>
    public int currentC = 0;

    /// <summary>
    /// Container that PlayerGroundInit empties and refills with one image per entry.
    /// </summary>
    GridLayoutGroup cBase;

    protected override void Awake()
    {
        base.Awake();
        pathlog = Application.persistentDataPath;
        DebugLog.Log(pathlog);
        dataPath = Application.persistentDataPath + "/Save/Data/datas.json";
        continueButton = GetController<Button>("Continue");
        giveUpButton = GetController<Button>("Cancel");
        dicButton = GetController<Button>("Dic");
        historyButton = GetController<Button>("History");
        cBase = GetController<GridLayoutGroup>("ChallenageProcess");
        // The control is looked up as a TextMeshProUGUI, then its localized component is fetched
        // so the label can be switched by translation key.
        newGameText = GetController<TextMeshProUGUI>("NewGameText").GetComponent<LeanLocalizedTextMeshProUGUI>();
        startGame = continueButton.GetComponentInChildren<LeanLocalizedTextMeshProUGUI>();

        var playerInput = GetController<TMP_InputField>("PlayerInputField (TMP)");
        // The debug input fields may be missing; when the player field is found, the enemy field
        // is assumed to be present too, and both get preset IDs.
        if (playerInput != null)
        {
            playerInput.text = 7.ToString();
            var enemyInput = GetController<TMP_InputField>("EnemyInputField (TMP)");
            enemyInput.text = 204.ToString();
        }
        BarController.barController.gameObject.SetActive(true);
    }
    public override void Show()
    {
        base.Show();
        RefreshCImage();
        var currentData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        // A save stamped with an older forceDeleteVer gets a confirm prompt, and confirming clears
        // pilots from every ship. totalLV only rises: with ship levels 3 and 5 and a stored
        // totalLV of 6 it becomes 8, and with a stored 10 it stays 10.
        if (currentData != null && currentData.forceDeleteVer != Define.forceDeleteVer)
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, delegate (CheckConfirmPanel panel)
            {
                panel.Init(LeanLocalization.GetTranslationText("Launcher/DeleteProcessTile"), delegate ()
                {
                    // The version is stamped before the saves below, so the stored data no longer
                    // triggers this prompt.
                    currentData.forceDeleteVer = Define.forceDeleteVer;
                    int totalLVCount = 0;
                    foreach (SaveDataShip d in currentData.saveDataShips)
                    {
                        // Empty ship slots are skipped and add nothing to the level sum.
                        if (d != null)
                        {
                            d.pilots.Clear();
                            d.currentPilot = null;
                            totalLVCount += d.lv;
                        }
                    }
                    if (totalLVCount > currentData.totalLV)
                    {
                        currentData.totalLV = totalLVCount;
                    }
                    // The process is deleted first, then both system and permanent data are
                    // written so the pilot wipe and the new version persist.
                    Singleton<SaveManager>.Instance().DeleteProcess();
                    Singleton<SaveManager>.Instance().SaveSystemData();
                    Singleton<SaveManager>.Instance().SavePermanentData();
                });
            });
        }

        RefreshButtonActive();
        BarController.barController.gameObject.SetActive(true);
        ShipRefitController.DestroyShipRefit();

        Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "MainPanel");
    }

    public void RefreshButtonActive()
    {
        // With no current save the label offers a new game; otherwise it offers the save screen.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData() == null)
        {
            newGameText.TranslationName = "Launcher/NewGame";
        }
        else
        {
            newGameText.TranslationName = "Launcher/Save";
        }
        // Only the call is made here; its return value is not used.
        Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Re);
    }
    public override void Hide()
    {
        base.Hide();
        BarController.barController.gameObject.SetActive(false);
    }

    string GetCurrentPath()
    {
        // Folder of the selected save, named by currentSaveData.
        return pathlog + "/Save/" + Singleton<SaveManager>.Instance().saveDataPack.currentSaveData;
    }

    string GetCurrentPathProcess()
    {
        // The presence of this file marks a run in progress; Continue and Update both branch on
        // it.
        return pathlog + "/Save/" + Singleton<SaveManager>.Instance().saveDataPack.currentSaveData + "/Save/wantedProcess.json";
    }

    protected override void OnClick(string btnName)
    {
        // Battle-end listeners are removed on every click so repeated quick battles never stack
        // duplicate handlers; the quick-battle callback adds them back.
        Singleton<EventCenter>.Instance().RemoveEventListener<Tool.Database.DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<Tool.Database.DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);

        if (btnName == "CreateBattleButton")
        {
            var inputField0 = GetController<TMP_InputField>("PlayerInputField (TMP)");
            int shipID = -1;
            // On unparsable text TryParse sets shipID to 0, not -1, and that 0 is what gets looked
            // up.
            int.TryParse(inputField0.text, out shipID);
            Tool.Database.DataShip dataShip = Tool.Database.DataShipManager.Instance().GetDataByID(shipID);

            var inputField = GetController<TMP_InputField>("EnemyInputField (TMP)");
            int enemyID = -1;
            int.TryParse(inputField.text, out enemyID);
            Tool.Database.DataEnemyShip dataEnemyShip = Tool.Database.DataEnemyShipManager.Instance().GetDataByID(enemyID);

            var inputField2 = GetController<TMP_InputField>("BattleEventField (TMP)");
            int battleEventID = 0;
            int.TryParse(inputField2.text, out battleEventID);
            // The battle starts only when both the ship ID and the enemy ID resolve to database
            // entries.
            if (dataShip != null && dataEnemyShip != null)
            {
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
                {
                    // The transition work runs in the callback handed to LoadPanel.Init together
                    // with its timing values.
                    loadPanel.Init(delegate ()
                {
                    PlayerShipData playerShipData = Singleton<ShipDatasManager>.Instance().GetPlayerShipDataByID(dataShip.ID);
                    Singleton<ShipDatasManager>.Instance().currentPlayerShipData = playerShipData;
                    // The ship enters the battle at full HP whatever it held before.
                    playerShipData.currentHP = playerShipData.maxHP;
                    Singleton<BackgroundManager>.Instance().LoadBackground("Background_Start");
                    Singleton<BattleManager>.Instance().InitBattleGrid(playerShipData, new EnemyShipData(dataEnemyShip.ID), battleEventID, null, null);
                    // Re-subscribed here so that BattleEndShowLauncherPanel brings the menu back
                    // after a victory or a loss.
                    Singleton<EventCenter>.Instance().AddEventListener<Tool.Database.DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
                    Singleton<EventCenter>.Instance().AddEventListener<Tool.Database.DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);
                    Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, delegate (BannerPanel panel) { panel.Init(); });
                    Hide();
                }, 0.4f, 0.3f, 0.2f);     //快速进入战斗             
                });
            }
            else
            {
                Debug.LogError("Invalid Ship ID");
            }
            return;
        }
        if (btnName == "New Game")
        {
            Singleton<UIManager>.Instance().ShowPanel<SaveDataPanel>(FilePath.saveDataPanel, UI_Layer.Middle);
            return;
        }
        if (btnName == "Continue")
        {
            // Without the data file the click does nothing.
            if (!File.Exists(dataPath))
            {
                return;
            }
            // A save without a process file has no run to resume, so the player is sent to ship
            // selection.
            if (!File.Exists(GetCurrentPathProcess()))
            {
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
                {
                    loadPanel.Init(delegate ()
                    {
                        ShowSelectPanel();
                    }, 0.25f, 0.25f, 0.2f);
                });
                return;
            }
            // A run saved under an older deleteVer cannot be resumed; the prompt offers GiveUp
            // instead.
            if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer != Define.deleteVer)
            {
                Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, delegate (CheckConfirmPanel panel)
                {
                    panel.Init(LeanLocalization.GetTranslationText("Launcher/DeleteProcessTile"), GiveUp);
                });
                return;
            }
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
            {
                loadPanel.Init(delegate ()
                {
                    // The bar object is destroyed here rather than hidden before the save is
                    // loaded.
                    Hide();
                    Destroy(BarController.barController.gameObject);
                    Singleton<SaveManager>.Instance().Load();
                }, 0.4f, 0.3f, 0.2f, 0.2f);
            });
            return;
        }
        if (btnName == "Setting")
        {
            Singleton<UIManager>.Instance().ShowPanel<ESCPanel>(FilePath.escPanel, UI_Layer.Overlay);
            return;
        }
        if (btnName == "Dic")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
            {
                // Unlike the other branches, this one hides the panel before Init is called, not
                // inside the callback.
                Hide();
                loadPanel.Init(delegate ()
                {
                    Singleton<UIManager>.Instance().ShowPanel<DicBasePanel>(FilePath.dicBasePanel, UI_Layer.Middle);
                }, 0.1f, 0.1f, 0.1f);
            });
            return;
        }
        if (btnName == "Exit")
        {
            Hide();
            Application.Quit();
            return;
        }
        if (btnName == "Cancel")
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, delegate (CheckConfirmPanel panel)
            {
                // Same GiveUp action as the version prompt, but with a different message and an
                // extra true argument.
                panel.Init(LeanLocalization.GetTranslationText("ESCPanel/GiveUpCheckInfo"), GiveUp, true);
            });
            return;
        }
        if (btnName == "NameList")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
            {
                loadPanel.Init(delegate ()
                {
                    Singleton<UIManager>.Instance().ShowPanel<NameListPanel>(FilePath.nameListPanel, UI_Layer.System, null);
                }, 0.2f, 0.1f, 0.2f);
            });
            return;
        }
        if (btnName == "History")
        {
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
            {
                loadPanel.Init(delegate ()
                {
                    Hide();
                    Singleton<UIManager>.Instance().ShowPanel<HistoryPanel>(FilePath.historyPanel, UI_Layer.Middle, null);
                }, 0.4f, 0.3f, 0.2f);
            });
            return;
        }

        // Runs the entry currently selected in cStrings; exceptions, including parse errors from
        // PlayerGroundStart, are rethrown unchanged.
        if (btnName == "PlayerGroundStart")
        {
            try
            {
                string[] splits = cStrings[currentC].Split('|');
                Debug.Log(cStrings[currentC]);
                PlayerGroundStart(splits);
            }
            catch (Exception)
            {
                throw;
            }

        }
        else if (btnName == "PlayerGroundInit")
        {
            try
            {
                PlayerGroundInit();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Splits the debug input into entries on "**": "a**b" gives two entries and two images, and
    /// text without "**" gives one. Old children and the image list are cleared before rebuilding,
    /// so indices stay aligned with cStrings.
    /// </summary>
    void PlayerGroundInit()
    {
        string inputString = GetController<TMP_InputField>("PlayerGroundInputField").text;
        if (inputString.Contains("**"))
        {
            cStrings = inputString.Split("**");
        }
        else
        {
            cStrings = new string[] { inputString };
        }
        // Selection restarts at the first entry after every rebuild.
        currentC = 0;

        Utils.UtilsClass.DeleteChildren(cBase.transform);
        cImages.Clear();
        foreach (var item in cStrings)
        {
            GameObject go = new GameObject();
            go.transform.SetParent(cBase.transform);
            go.transform.localScale = Vector3.one;
            Image image = go.AddComponent<Image>();
            image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_elite");
            cImages.Add(image);
        }
        RefreshCImage();
    }

    void RefreshCImage()
    {
        // Images whose index is below currentC take the highlight color, and the rest turn gray:
        // with currentC 2 of 3 the first two are tinted, and with currentC 0 all are gray.
        for (int i = 0; i < cImages.Count; i++)
        {
            if (i < currentC)
            {
                cImages[i].color = RareColor.battlePlayerHoverTextColor;
            }
            else
            {
                cImages[i].color = Color.gray;
            }
        }
    }

    public void ShowSelectPanel()
    {
        // The select panel opens first, and then the launcher hides.
        Singleton<UIManager>.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom);
        Hide();
    }
    private void GiveUp()
    {
        // Each piece of run state missing in memory is loaded from the current save's JSON, so
        // ProcessOver has data even when the launcher was reached without the run being loaded.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData == null)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData = Singleton<JsonManager>.Instance().LoadData<PlayerShipData>(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "ship");
        }
        if (Singleton<ShipDatasManager>.Instance().currentPilotData == null)
        {
            Singleton<ShipDatasManager>.Instance().currentPilotData = Singleton<JsonManager>.Instance().LoadData<PlayerPilotData>(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "pilot");
        }
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            // eventProcess is loaded only in the same case as wantedProcess, and JsonInit runs on
            // the freshly loaded process.
            Singleton<WantedManager>.Instance().wantedProcess = Singleton<JsonManager>.Instance().LoadData<WantedProcess>(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "wantedProcess");
            Singleton<WantedManager>.Instance().eventProcess = Singleton<JsonManager>.Instance().LoadData<EventProcess>(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "eventProcess");
            Singleton<WantedManager>.Instance().wantedProcess.JsonInit();
        }
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
        {
            loadPanel.Init(delegate ()
            {
                // Ends the run as a loss; the false argument is passed as is.
                Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Lose, false);
            }, 0.4f, 0.3f, 0.2f);
        });
    }

    /// <summary>
    /// Opens LauncherPanel rather than this class, hides the banner, and unsubscribes so the
    /// handler fires once per battle.
    /// </summary>
    private void BattleEndShowLauncherPanel(Tool.Database.DataEnemyShip data)
    {
        Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.bannerPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<Tool.Database.DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<Tool.Database.DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);
        Singleton<BackgroundManager>.Instance().HideBackground();
    }

    private void Update()
    {
        // Every frame: "Continue" appears only when the data file, a current save and its process
        // file all exist; every other case shows "StartGame".
        if (!File.Exists(dataPath))
        {
            startGame.TranslationName = "Launcher/StartGame";
        }
        else
        {
            if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData() != null)
            {
                if (File.Exists(GetCurrentPathProcess()))
                {
                    startGame.TranslationName = "Launcher/Continue";
                }
                else
                {
                    startGame.TranslationName = "Launcher/StartGame";
                }
            }
            else
            {
                startGame.TranslationName = "Launcher/StartGame";
            }
        }
    }

    private void PlayerGroundStart(string[] splits)
    {
        // With no current save, one named "AutoCreate" is created and all its tutorials are marked
        // over. This happens before the length check, so even a malformed entry creates the save.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData() == null)
        {
            Singleton<SaveManager>.Instance().CreateSaveData(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "AutoCreate");
            //体验玩家 所有教程过关
            SaveData saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
            Singleton<TutorialManager>.Instance().InitTutrialForData(ref saveData.tutorials);
            foreach (var item in saveData.tutorials)
            {
                item.isOver = true;
            }
        }
        // An entry holds 13 "|"-separated fields: ship, pilot, talents, enemy, advance level,
        // treasures, items, equipped units, load limit, max HP, secondary value, move and time
        // limit. Any other count returns silently.
        if (splits.Length != 13)
        {
            return;
        }
        // Int32.Parse throws on non-numeric text, and the exception passes back through OnClick.
        int shipID = Int32.Parse(splits[0]);
        int pilotID = Int32.Parse(splits[1]);
        List<int> randomTalents = new List<int>();
        // The literal "null" means an empty list; otherwise the field is a comma-separated list of
        // ints.
        if (splits[2] != "null")
        {
            string[] talentSplits = splits[2].Split(",");
            for (int i = 0; i < talentSplits.Length; i++)
            {
                randomTalents.Add(Int32.Parse(talentSplits[i]));
            }
        }
        int enemyID = Int32.Parse(splits[3]);
        int advanceLV = Int32.Parse(splits[4]);
        List<int> treasures = new List<int>();
        if (splits[5] != "null")
        {
            string[] treasureSplits = splits[5].Split(",");
            for (int i = 0; i < treasureSplits.Length; i++)
            {
                treasures.Add(Int32.Parse(treasureSplits[i]));
            }
        }
        // Item and equipped fields are comma-separated "a-b" pairs, each turned into a Vector2Int.
        List<Vector2Int> itemUnits = new List<Vector2Int>();
        var iSplits = splits[6].Split(",");
        if (splits[6] != "null")
        {
            for (int i = 0; i < iSplits.Length; i++)
            {
                var infoSplits = iSplits[i].Split("-");
                itemUnits.Add(new Vector2Int(Int32.Parse(infoSplits[0]), Int32.Parse(infoSplits[1])));
            }
        }
        List<Vector2Int> equiptedUnits = new List<Vector2Int>();
        var eSplits = splits[7].Split(",");
        if (splits[7] != "null")
        {
            for (int i = 0; i < eSplits.Length; i++)
            {
                var infoSplits = eSplits[i].Split("-");
                equiptedUnits.Add(new Vector2Int(Int32.Parse(infoSplits[0]), Int32.Parse(infoSplits[1])));
            }
        }
        int loadLimit = Int32.Parse(splits[8]);
        int timeLimit = Int32.Parse(splits[12]);

        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate (LoadPanel loadPanel)
        {
            loadPanel.Init(delegate ()
            {
                // The run is built before the stat overrides below, because those overrides edit
                // the ship data that the run setup installs.
                HideImmediately();
                StartWantedPlayerGround( shipID,  pilotID,  randomTalents,  enemyID,  advanceLV,  treasures,  itemUnits, equiptedUnits, loadLimit);
                Singleton<UIManager>.Instance().ShowPanel<TestTimerPanel>(FilePath.testTimerPanel, UI_Layer.Middle, delegate (TestTimerPanel panel) { panel.Init(timeLimit); });
                // The flag is cleared on the new process right after it is created.
                Singleton<WantedManager>.Instance().wantedProcess.processStatistics.ReGameTimeSave = false;
                PlayerShipData playerShipData = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
                // Fields 9 to 11 are parsed here, inside the callback, and override the ship's HP
                // and move.
                int maxHP = Int32.Parse(splits[9]);
                playerShipData.SetMaxHP_Normal(maxHP);
                int secondaryValue = Int32.Parse(splits[10]);
                // The secondary value applies only to Shield or Exchange ships and is ignored for
                // any other type.
                if (playerShipData.shipType == ShipType.Shield)
                {
                    playerShipData.SetMaxShield(secondaryValue);
                }
                else if (playerShipData.shipType == ShipType.Exchange)
                {
                    playerShipData.SetMaxExchange_Normal(secondaryValue);
                }
                int move = Int32.Parse(splits[11]);
                playerShipData.SetMove_Normal(move);
            }, 0.4f, 0.3f, 0.2f);
        });
    }

    /// <summary>
    /// Builds a one-phase run from parsed values. An unknown ship ID falls back to ID 7, and the
    /// phase's placeholder enemy 1001 is replaced with enemyID before the start events fire.
    /// </summary>
    void StartWantedPlayerGround( int shipID, int pilotID, List<int> randomTalents, int enemyID, int advanceLV, List<int> treasures, List<Vector2Int> itemUnits,  List<Vector2Int> equiptedUnits, int loadLimit)
    {
        Tool.Database.DataShip dataShip = Tool.Database.DataShipManager.Instance().GetDataByID(shipID);
        if (dataShip == null)
        {
            dataShip = Tool.Database.DataShipManager.Instance().GetDataByID(7);
        }
        //生成船
        Singleton<BackgroundManager>.Instance().LoadBackground("Background_1");
        Singleton<ItemManager>.Instance().ClearItem();
        Singleton<ItemManager>.Instance().ClearTreasure();
        // Define.defineValue gets a fresh instance before the run is built.
        Define.defineValue = new DefineValue();
        WantedPhases wantedPhases = new WantedPhases();
        wantedPhases.InitPhase(new List<int>[] {
            new List<int>() { 1001 }
        });
        wantedPhases.InitPhaseName(new string[]
        {
            "ProcessOverPanel/PhaseLV_1",//１阶
        });
        wantedPhases.InitBannerPhaseIcon("CommonTips/BannerPanel/Phase", new string[]
        {
            "hunter_lv1",//１阶
        });
        wantedPhases.InitPromotePhaseIcon(new string[] { "UI_panel_promotion_lv1" });
        // The new ship's grid is emptied first, so only the listed equipped units end up on it.
        PlayerShipData playerShipData = new PlayerShipData(dataShip.ID);


        playerShipData.grid.TraversalGridContent(delegate (ShipCell shipCell)
        {
            shipCell.shipCellStatus = ShipCellStatus.Empty;
            shipCell.unitData = null;
        });

        // A unit's position in the list picks the cell where coor.x + coor.y * 3 equals it:
        // position 4 maps to coor (1,1). Units with x equal to 0 leave their cell empty, and for
        // equal entries LastIndexOf returns the last position.
        Utils.UtilsClass.ListRemoveAction(equiptedUnits, delegate (Vector2Int unit)
        {
            if (unit.x == 0)
            {
                return;
            }
            int coorIndex = equiptedUnits.LastIndexOf(unit);
            playerShipData.grid.TraversalGridContent(delegate (ShipCell shipCell)
            {
                if (coorIndex == shipCell.coor.x + shipCell.coor.y * 3)
                {
                    shipCell.shipCellStatus = ShipCellStatus.Equipped;
                    shipCell.unitData = new UnitData(unit.x, unit.y);
                }
            });

        });
        // The load limit comes from field 8 of the entry.
        playerShipData.shipLoadLimit = loadLimit;

        // The pilot's random seed comes from the current clock ticks, cast to int.
        Pilot pilot = new Pilot(pilotID, randomTalents, (int)DateTime.Now.Ticks);
        Singleton<WantedManager>.Instance().InitData(playerShipData, pilot, new ProcessAdvance(advanceLV), wantedPhases);

        foreach (var item in treasures)
        {
            Singleton<ItemManager>.Instance().AddTreasure(item);
        }

        // Each item pair's x and y are passed to AddItem.
        foreach (var item in itemUnits)
        {
            Singleton<ItemManager>.Instance().AddItem(item.x, item.y);
        }

        // This run is kept out of history, starts with no battle events, and fights the requested
        // enemy in its single phase.
        Singleton<WantedManager>.Instance().wantedProcess.saveToHistory = false;
        Singleton<WantedManager>.Instance().wantedProcess.battleEventIDs.Clear();
        Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.enemyIDs[0][0] = enemyID;
        // The start events fire after all data is set, and the panel is initialized last.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startInitProcess);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcess);
        Singleton<WantedManager>.Instance().InitPanel();
    }
}
