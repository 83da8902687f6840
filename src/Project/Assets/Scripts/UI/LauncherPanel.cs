/*
 * Runs the main launcher menu. Each time the panel is shown, it checks the current save, clamping
 * levels and relocking content that the save's total level no longer allows, then sets which
 * buttons are visible. Every frame it also checks for save files on disk to decide whether
 * Continue and Give Up appear. Button clicks are handled by one handler that opens other panels,
 * mostly through a loading panel whose Init callback does the real work after the transition. Two
 * test entry points also exist: a direct battle built from ID input fields, and a full run built
 * from a pipe-delimited string. Shared game state is kept in Singleton managers rather than in
 * this panel.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using Random = UnityEngine.Random;

public class LauncherPanel : BasePanel
{
    /// <summary>
    /// Root folder for all save and history paths built in this class; set once in Awake from
    /// Application.persistentDataPath.
    /// </summary>
    string pathlog;
    /// <summary>
    /// Location of the global save file; if this file does not exist, Update hides Continue and
    /// Give Up and OnClick ignores Continue.
    /// </summary>
    string dataPath;

    private Button continueButton;
    private Button giveUpButton;
    private Button dicButton;
    private Button webButton;
    /// <summary>
    /// Localized label on the Continue button; Update switches its key between StartGame and
    /// Continue every frame.
    /// </summary>
    private LeanLocalizedTextMeshProUGUI startGame;

    private Button historyButton;

    public int currentC;

    /// <summary>
    /// Localized label whose key RefreshButtonActive sets to NewGame when there is no current save,
    /// and to Save otherwise.
    /// </summary>
    private LeanLocalizedTextMeshProUGUI newGameText;
    protected override void Awake()
    {
        base.Awake();
        pathlog = Application.persistentDataPath;
        DebugLog.Log(pathlog);
        dataPath = pathlog + "/Save/Data/datas.json";
        continueButton = GetController<Button>("Continue");
        giveUpButton = GetController<Button>("Cancel");
        dicButton = GetController<Button>("Dic");
        historyButton = GetController<Button>("History");
        webButton = GetController<Button>("Web");
        // The control is looked up as a TextMeshProUGUI, and the localized component is taken from
        // the same GameObject.
        newGameText = GetController<TextMeshProUGUI>("NewGameText").GetComponent<LeanLocalizedTextMeshProUGUI>();
        startGame = continueButton.GetComponentInChildren<LeanLocalizedTextMeshProUGUI>();

        //Start Control
        TMP_InputField input = GetController<TMP_InputField>("PlayerInputField (TMP)");
        // The test input fields are filled in only when the player field is found; the enemy field
        // is then assumed to exist alongside it.
        if (input != null)
        {
            input.text = "7";
            GetController<TMP_InputField>("EnemyInputField (TMP)").text = "204";
        }
        BarController.barController.gameObject.SetActive(true);
    }

    public override void Show()
    {
        base.Show();
        // Refreshing on every Show, not just once in Awake, means save fixes and button states
        // follow any changes made while the launcher was hidden.
        RefreshButtonActive();
        BarController.barController.gameObject.SetActive(true);
        // Clears any ship refit object left from the previous screen before the menu plays its
        // music.
        ShipRefitController.DestroyShipRefit();
        Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "MainPanel");
    }

    //一次检测当前数据， 有BUG的地方强行修正
    private bool DataCheck()
    {
        // Returns true only if it changed the save, and callers use that to decide whether to
        // write to disk; with no current save it changes nothing and returns false.
        SaveData data = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        if (data == null)
        {
            return false;
        }
        bool m_check = false;
        // The total level is clamped first, so the unlock checks below compare against the clamped
        // value. For example, a total above Define.lvLimit drops to the limit, and a ship whose
        // UnlockLV sits between the limit and the old total is then relocked.
        if (data.totalLV > Define.lvLimit)
        {
            data.totalLV = Define.lvLimit;
            m_check = true;
        }
        foreach (SaveDataShip ship in data.saveDataShips)
        {
            if (ship != null)
            {
                DataShip sd = DataShipManager.Instance().GetDataByID(ship.shipID);
                if (sd != null)
                {
                    bool m = false;
                    // A ship unlocked below its unlock level is fully reset: level, experience,
                    // difficulty, pilots and saved bounty-event unit data are all cleared.
                    if (ship.unlock && sd.UnlockLV > data.totalLV)
                    {
                        ship.unlock = false;
                        ship.lv = 0;
                        ship.exp = 0;
                        ship.difficulty = 0;
                        ship.currentPilot = null;
                        ship.pilots.Clear();
                        ship.unitDataForBountyEventSaveAndLoad = null;
                        m = true;
                    }
                    // Above the ship level cap, the level is clamped and experience goes back to
                    // zero, because that experience belonged to the invalid level.
                    if (ship.lv > Define.shiplvLimit)
                    {
                        ship.lv = Define.shiplvLimit;
                        ship.exp = 0;
                        m = true;
                    }
                    if (ship.difficulty > Define.difficultyLimit)
                    {
                        ship.difficulty = Define.difficultyLimit;
                        m = true;
                    }
                    // Any change to a ship, including a difficulty clamp alone, also drops its
                    // current pilot, its pilot list and its bounty-event unit data.
                    if (m)
                    {
                        ship.currentPilot = null;
                        ship.pilots.Clear();
                        ship.unitDataForBountyEventSaveAndLoad = null;
                        m_check = true;
                    }
                }
            }
        }
        // Pilots are only relocked, never reset further; a pilot whose data cannot be found keeps
        // its unlock flag.
        foreach (SaveDataPilot pilot in data.saveDataPilots)
        {
            if (pilot.unlock)
            {
                DataPilot sd = DataPilotManager.Instance().GetDataByID(pilot.ID);
                if (sd != null && sd.UnlockLv > data.totalLV)
                {
                    pilot.unlock = false;
                    m_check = true;
                }
            }
        }
        return m_check;
    }

    public void RefreshButtonActive()
    {
        // The save is fetched once here, so the confirm callback below edits this same object even
        // if it runs later.
        SaveData data = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
        
        //删除存档数据
        if (data != null && data.forceDeleteVer != Define.forceDeleteVer)
        {
            // Queued only when the save's forceDeleteVer differs from Define.forceDeleteVer. The
            // callback runs only if the player confirms: it stamps the new version, re-runs
            // DataCheck, adds 10 to roll, deletes run progress and saves. If the player declines,
            // the mismatch stays and the dialog returns on the next Show.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (CheckConfirmPanel panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("Launcher/DeleteProcessTile"), () =>
                {
                    data.forceDeleteVer = Define.forceDeleteVer;
                    
                    DataCheck();
                    data.roll += 10;
                    Singleton<SaveManager>.Instance().DeleteProcess();
                    Singleton<SaveManager>.Instance().SaveSystemData();
                    Singleton<SaveManager>.Instance().SavePermanentData();
                });
            });
        }

        // Runs on every refresh whether or not the dialog above was shown, and saves both system
        // and permanent data only when DataCheck reports a change.
        if (DataCheck())
        {
            Singleton<SaveManager>.Instance().SaveSystemData();
            Singleton<SaveManager>.Instance().SavePermanentData();
        }
        if (data == null)
        {
            historyButton.gameObject.SetActive(false);
            newGameText.TranslationName = "Launcher/NewGame";
        }
        else
        {
            // The History button appears only when a folder named after the current save slot
            // exists under History.
            if (Directory.Exists(pathlog + "/History/" + Singleton<SaveManager>.Instance().saveDataPack.currentSaveData))
            {
                historyButton.gameObject.SetActive(true);
            }
            else
            {
                historyButton.gameObject.SetActive(false);
            }
            newGameText.TranslationName = "Launcher/Save";
            //初始化教程
            Singleton<TutorialManager>.Instance().InitSignNormalTutorial(ref data.tutorials);
            //初始化成就系统
            Singleton<AchievementManager>.Instance().InitAchievementData(ref Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().achievementDatas);
            Singleton<AchievementManager>.Instance().AddListener();
            //统计数据处理
            Singleton<StatisticManager>.Instance().SetCurrentDatas();
        }
        // The dictionary button stays hidden until the tutorial identified by FilePath.tutorial_Re
        // is finished.
        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Re))
        {
            dicButton.gameObject.SetActive(true);
        }
        else
        {
            dicButton.gameObject.SetActive(false);
        }

        // The Web button starts hidden on every refresh and is shown only in demo builds whose
        // save has a total level of at least 1.
        webButton.gameObject.SetActive(false);

        if (data != null && Define.demo && data.totalLV >= 1)
        {
            webButton.gameObject.SetActive(true);
        }
    }
    public override void Hide()
    {
        base.Hide();
        // The top bar is switched off with the panel and switched back on in Show and Awake.
        BarController.barController.gameObject.SetActive(false);
    }

    private string GetCurrentPath()
    {
        return pathlog + "/Save/" + Singleton<SaveManager>.Instance().saveDataPack.currentSaveData;
    }
    private string GetCurrentPathProcess()
    {
        // Path of the current slot's run progress file; whether it exists decides if a run is in
        // progress for Continue, Update and Give Up.
        return pathlog + "/Save/" + Singleton<SaveManager>.Instance().saveDataPack.currentSaveData + "/Save/wantedProcess.json";
    }

    protected override void OnClick(string btnName)
    {
        // Every click first drops this panel's battle-end subscriptions, so handlers from an
        // earlier test battle are not left attached when another button is pressed.
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);
        switch (btnName)
        {
            //战斗
            case "CreateBattleButton":
                {
                    // The test battle reads the ship ID, the enemy field and a battle event ID;
                    // int.TryParse sets 0 on bad text, so the -1 starting values never survive a
                    // failed parse.
                    TMP_InputField playerInput = GetController<TMP_InputField>("PlayerInputField (TMP)");
                    int playerIndex = -1;
                    int.TryParse(playerInput.text, out playerIndex);
                    DataShip playerData = DataShipManager.Instance().GetDataByID(playerIndex);
                    TMP_InputField enemyInput = GetController<TMP_InputField>("EnemyInputField (TMP)");
                    int enemyIndex = -1;
                    string enemyInfo = enemyInput.text;
                    // The enemy field has the form "id" or "id,advance". For example, "204,3"
                    // gives enemy 204 and, below, advance level 3.
                    string[] infos= enemyInfo.Split(",");
                    int.TryParse(infos[0], out enemyIndex);
                    DataEnemyShip enemyData = DataEnemyShipManager.Instance().GetDataByID(enemyIndex);

                    TMP_InputField battleEventInput = GetController<TMP_InputField>("BattleEventField (TMP)");
                    int battleEventID = 0;
                    int.TryParse(battleEventInput.text, out battleEventID);

                    if (playerData != null && enemyData != null)
                    {
                        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                        {
                            loadPanel.Init(() =>
                            {
                                PlayerShipData p_data = Singleton<ShipDatasManager>.Instance().GetPlayerShipDataByID(playerData.ID);
                                Singleton<ShipDatasManager>.Instance().currentPlayerShipData = p_data;
                                p_data.currentHP = p_data.maxHP;
                                Singleton<BackgroundManager>.Instance().LoadBackground("Background_Start");

                                int advanceLevel = 0;
                                EnemyShipData data = new EnemyShipData(enemyData.ID);
                                // The advance level is read only when the field has exactly two
                                // comma-separated parts; otherwise it stays 0 and the enemy keeps
                                // its base data.
                                if (infos.Length == 2)
                                {
                                    int.TryParse(infos[1],out advanceLevel);
                                }
                                if (advanceLevel > 0)
                                {
                                    // A temporary WantedProcess with the requested advance is put
                                    // in place just long enough for ReadFromCSV to run, then set
                                    // back to null so no run appears to be active.
                                    Singleton<WantedManager>.Instance().wantedProcess = new WantedProcess();
                                    Singleton<WantedManager>.Instance().wantedProcess.processAdvance = new ProcessAdvance(advanceLevel);
                                    data.ReadFromCSV();
                                    Singleton<WantedManager>.Instance().wantedProcess = null;
                                }
                                Singleton<BattleManager>.Instance().InitBattleGrid(p_data, data, battleEventID, null, null);
                                // Both the victory and the defeat event lead back to the launcher
                                // through BattleEndShowLauncherPanel, which removes these
                                // subscriptions again.
                                Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
                                Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);
                                Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
                                {
                                    panel.Init();
                                    panel.SetReButton(true);
                                });
                                Hide();
                            },0.4f,0.3f,0.2f,0);
                        });

                    }
                    else
                    {
                        Debug.LogError("Invalid Ship ID");
                    }
                }
                break;
            //创建存档
            case "New Game":
                Singleton<UIManager>.Instance().ShowPanel<SaveDataPanel>(FilePath.saveDataPanel, UI_Layer.Middle);

                break;
            case "Continue":
                //没有存档数据不能点
                if (!File.Exists(dataPath))
                {
                    return;
                }
                else if (!File.Exists(GetCurrentPathProcess()))
                {
                    Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                    {
                        loadPanel.Init(() =>
                        {
                            ShowSelectPanel();
                        }, 0.25f, 0.25f, 0.2f, 0);
                    });
                }
                else if(Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer != Define.deleteVer)
                {
                    // DataCheck runs as soon as the dialog is built, but its result is not saved
                    // on this path.
                    Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                    {
                        DataCheck();

                        panel.Init(LeanLocalization.GetTranslationText("Launcher/DeleteProcessTile"),
                              () =>
                              {
                                  // Confirming adds 10 to roll and then abandons the run through
                                  // GiveUp.
                                  Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().roll += 10;
                                  GiveUp();
                              });
                    });
                }
                else
                {
                    Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                    {
                        loadPanel.Init(() =>
                        {
                            //将Launcher隐藏，因为存档中的ShipID有在launcher中初始化的东西，必须隐藏
                            Hide();
                            // The top bar's GameObject is destroyed here, not just hidden as in
                            // Hide, before the saved run is loaded.
                            Destroy(BarController.barController.gameObject);
                            Singleton<SaveManager>.Instance().Load();
                        }, 0.4f, 0.3f, 0.2f, 0.2f);
                    });

                }
                break;
            case "Setting":
                {
                    Singleton<UIManager>.Instance().ShowPanel<ESCPanel>(FilePath.escPanel, UI_Layer.Overlay);
                }
                break;
            case "Dic":
                {
                    Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                    {
                        //将Launcher隐藏
                        Hide();
                        // Here the launcher hides before the loading panel starts, whereas History
                        // hides inside the callback after the transition.
                        loadPanel.Init(() =>
                        {
                            Singleton<UIManager>.Instance().ShowPanel<DicBasePanel>(FilePath.dicBasePanel, UI_Layer.Middle);
                        }, 0.1f, 0.1f, 0.1f, 0f);
                    });
                }
                break;
            case "Exit":
                Hide();
                Application.Quit();
                break;
            case "Cancel":
                Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
                {
                    // The extra true argument goes to CheckConfirmPanel.Init; GiveUp runs only if
                    // the player confirms.
                    panel.Init(LeanLocalization.GetTranslationText("ESCPanel/GiveUpCheckInfo"),
                              GiveUp,
                              true);
                });
                break;
            case "NameList":
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                {
                    loadPanel.Init(() =>
                    {
                        Singleton<UIManager>.Instance().ShowPanel<NameListPanel>(FilePath.nameListPanel, UI_Layer.System);
                    }, 0.2f, 0.1f, 0.2f);
                });
                break;
            case "History":
                Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
                {
                    loadPanel.Init(() =>
                    {
                        Hide();
                        Singleton<UIManager>.Instance().ShowPanel<HistoryPanel>(FilePath.historyPanel, UI_Layer.Middle);
                    }, 0.4f, 0.3f, 0.2f, 0);
                });
                break;
            case "PlayerGroundStart":
                {
                    try
                    {
                        PlayerGroundStart();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    break;
                }
            case "Web":
                // Language index 0 chooses one feedback form and every other language chooses the
                // other.
                if (Define.systemValue.languageIndex == 0)
                {
                    Application.OpenURL("https://feedback-cn.example/form");
                }
                else
                {
                    Application.OpenURL("https://feedback.example/form");
                }
                break;
        }
    }

    public void ShowSelectPanel()
    {
        // Ship selection is shown on the Bottom layer before the launcher hides.
        Singleton<UIManager>.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom);
        Hide();
    }

    private void GiveUp()
    {
        // GiveUp first restores any run state that is not already in memory from the current
        // slot's JSON files, then reports the run as lost.
        SaveDataPack saveDataPack = Singleton<SaveManager>.Instance().saveDataPack;

        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData == null)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData = Singleton<JsonManager>.Instance().LoadData<PlayerShipData>(saveDataPack.currentSaveData, "ship");
        }
        if (Singleton<ShipDatasManager>.Instance().currentPilotData == null)
        {
            Singleton<ShipDatasManager>.Instance().currentPilotData = Singleton<JsonManager>.Instance().LoadData<PlayerPilotData>(saveDataPack.currentSaveData, "pilot");
        }
        // The event progress is loaded together with the run progress; if the run progress file
        // gives nothing, the leftover progress is deleted and saved and no loss screen is shown.
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            Singleton<WantedManager>.Instance().wantedProcess = Singleton<JsonManager>.Instance().LoadData<WantedProcess>(saveDataPack.currentSaveData, "wantedProcess");
            Singleton<WantedManager>.Instance().eventProcess = Singleton<JsonManager>.Instance().LoadData<EventProcess>(saveDataPack.currentSaveData, "eventProcess");
            if (Singleton<WantedManager>.Instance().wantedProcess == null)
            {
                Singleton<SaveManager>.Instance().DeleteProcess();
                Singleton<SaveManager>.Instance().SaveSystemData();
                Singleton<SaveManager>.Instance().SavePermanentData();
                return;
            }
            Singleton<WantedManager>.Instance().wantedProcess.JsonInit();
        }

        // Define values, items and treasures are always reloaded from the slot, even if run state
        // was already in memory.
        Define.defineValue = Singleton<JsonManager>.Instance().LoadData<DefineValue>(saveDataPack.currentSaveData, "define");
        Singleton<ItemManager>.Instance().itemUnits = Singleton<JsonManager>.Instance().LoadData<List<ItemUnit>>(saveDataPack.currentSaveData, "item");
        Singleton<ItemManager>.Instance().itemCannons.Clear();
        Singleton<ItemManager>.Instance().itemSupports.Clear();
        // Loaded items are split by unit type: Type 1 goes into the cannon list and every other
        // type into the support list. Both lists are cleared first so nothing from an earlier run
        // remains.
        foreach (var unit in Singleton<ItemManager>.Instance().itemUnits)
        {
            if (unit.unitData.GetData().Type == 1)
            {
                Singleton<ItemManager>.Instance().itemCannons.Add(unit);
            }
            else
            {
                Singleton<ItemManager>.Instance().itemSupports.Add(unit);
            }
        }
        Singleton<ItemManager>.Instance().ClearTreasure();
        Singleton<ItemManager>.Instance().treasures = Singleton<JsonManager>.Instance().LoadData<List<ItemTreasure>>(saveDataPack.currentSaveData, "treasure");
        Singleton<WantedManager>.Instance().eventProcess = Singleton<JsonManager>.Instance().LoadData<EventProcess>(saveDataPack.currentSaveData, "eventProcess");
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                // The loss is reported with WantedProcessStatus.Lose and false, after the loading
                // transition.
                Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Lose, false);
            }, 0.4f, 0.3f, 0.2f);
        });
    }


    private void BattleEndShowLauncherPanel(DataEnemyShip data)
    {
        // Shows the launcher again once the test battle ends, hides the banner without destroying
        // it, and removes both battle-end subscriptions so this runs only once per battle.
        Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.bannerPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, BattleEndShowLauncherPanel);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleFail, BattleEndShowLauncherPanel);
        Singleton<BackgroundManager>.Instance().HideBackground();
    }


    // Update is called once per frame
    void Update()
    {
        // Runs every frame and checks the disk each time, so a save file created or deleted on
        // another panel shows up without calling Show again.
        if (!File.Exists(dataPath))
        {
            continueButton.gameObject.SetActive(false);
            giveUpButton.gameObject.SetActive(false);
            startGame.TranslationName = "Launcher/StartGame";
            return;
        }
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData() != null)
        {
            continueButton.gameObject.SetActive(true);
            // Give Up and the Continue label both depend on whether the current slot has a run
            // progress file.
            if (File.Exists(GetCurrentPathProcess()))
            {
                giveUpButton.gameObject.SetActive(true);
                startGame.TranslationName = "Launcher/Continue";
            }
            else
            {
                giveUpButton.gameObject.SetActive(false);
                startGame.TranslationName = "Launcher/StartGame";
            }
        }
        else
        {
            continueButton.gameObject.SetActive(false);
            giveUpButton.gameObject.SetActive(false);
            startGame.TranslationName = "Launcher/StartGame";
        }
    }

    private void PlayerGroundStart()
    {
        // With no current save, a slot named "AutoCreate" is created and every tutorial in it is
        // marked finished before the test run starts.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData() == null)
        {
            Singleton<SaveManager>.Instance().CreateSaveData(Singleton<SaveManager>.Instance().saveDataPack.currentSaveData, "AutoCreate");
            SaveData data = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();
            //初始化教程
            Singleton<TutorialManager>.Instance().InitTutrialForData(ref data.tutorials);
            foreach (Tutorial tor in data.tutorials)
            {
                tor.isOver = true;
            }
        }

        string input = GetController<TMP_InputField>("PlayerGroundInputField").text;
        // The input must have exactly 13 "|" fields: ship, pilot, talents, enemy, advance,
        // treasures, items, equipped units, load limit, HP, shield or exchange, move, time limit.
        // Any other count returns silently.
        string[] splits = input.Split("|");

        if (splits.Length != 13)
        {
            return;
        }

        // int.Parse throws on a non-numeric field. The talent and treasure lists use commas, and
        // the word "null" stands for an empty list.
        int shipID = int.Parse(splits[0]);
        int pilotID = int.Parse(splits[1]);
        List<int> randomTalents = new List<int>();
        if (splits[2] != "null") {
            string[] temps = splits[2].Split(",");
            for (int i = 0; i < temps.Length; i++)
            {
                randomTalents.Add(int.Parse(temps[i]));
            }
        }
        int enemyID = int.Parse(splits[3]);
        int advanceLV = int.Parse(splits[4]);
        List<int> treasures = new List<int>();
        if (splits[5] != "null")
        {
            string[] temps = splits[5].Split(",");
            for (int i = 0; i < temps.Length; i++)
            {
                treasures.Add(int.Parse(temps[i]));
            }
        }
        List<Vector2Int> itemUnits = new List<Vector2Int>();
        // Items and equipped units are comma-separated "a-b" pairs; for example, "1001-2,1002-1"
        // gives the pairs (1001,2) and (1002,1).
        string[] tempItems = splits[6].Split(",");
        if (splits[6] != "null")
        {
            for (int i = 0; i < tempItems.Length; i++)
            {
                string[] items = tempItems[i].Split("-");
                itemUnits.Add(new Vector2Int(int.Parse(items[0]), int.Parse(items[1])));
            }
        }
        List<Vector2Int> equiptedUnits = new List<Vector2Int>();
        string[] tempEs = splits[7].Split(",");
        if (splits[7] != "null")
        {
            for (int i = 0; i < tempEs.Length; i++)
            {
                string[] items = tempEs[i].Split("-");
                equiptedUnits.Add(new Vector2Int(int.Parse(items[0]), int.Parse(items[1])));
            }
        }
        // Only the load limit and the time limit are parsed now; HP, shield and move are parsed
        // inside the callback.
        int loadLimit = int.Parse(splits[8]);
        int timeLimit = int.Parse(splits[12]);
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                // The panel is hidden at once, without the normal Hide, before the test run is
                // built.
                HideImmediately();
                StartWantedPlayerGround(shipID, pilotID, randomTalents, enemyID, advanceLV, treasures, itemUnits, equiptedUnits, loadLimit);
                Singleton<UIManager>.Instance().ShowPanel<TestTimerPanel>(FilePath.testTimerPanel, UI_Layer.Middle, (panel)=> {
                    panel.Init(timeLimit);
                });
                // ReGameTimeSave is set to false on the run that StartWantedPlayerGround just
                // created.
                Singleton<WantedManager>.Instance().wantedProcess.processStatistics.ReGameTimeSave = false;
                // The stat overrides go on whatever ship data is current after the run starts, so
                // they replace the values that the run setup produced.
                PlayerShipData data = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
                int hp = int.Parse(splits[9]);
                data.SetMaxHP_Normal(hp);
                int shield = int.Parse(splits[10]);
                // Field 10 sets the maximum shield on shield ships and the exchange value on
                // exchange ships; any other ship type ignores it.
                if (data.shipType == ShipType.Shield)
                {
                    data.SetMaxShield(shield);
                }
                else if (data.shipType == ShipType.Exchange)
                {
                    data.SetMaxExchange_Normal(shield);
                }
                int move = int.Parse(splits[11]);
                data.SetMove_Normal(move);
            }, 0.4f, 0.3f, 0.2f);
        });
    }

    private void StartWantedPlayerGround(int shipID,int pilotID, List<int> randomTalents, int enemyID, int advanceLV, List<int> treasures, List<Vector2Int> itemUnits, List<Vector2Int> equiptedUnits, int loadLimit)
    {
        // An unknown ship ID falls back to ship 7.
        DataShip data = DataShipManager.Instance().GetDataByID(shipID);
        if (data == null)
        {
            data = DataShipManager.Instance().GetDataByID(7);
        }
        Singleton<BackgroundManager>.Instance().LoadBackground("Background_1");
        Singleton<ItemManager>.Instance().ClearItem();
        Singleton<ItemManager>.Instance().ClearTreasure();
        // Items, treasures and define values are reset so nothing from a previous run carries into
        // the test run.
        Define.defineValue = new DefineValue();
        // A one-phase table is built with a single enemy slot, 1001; that slot is replaced with
        // the requested enemy further down.
        WantedPhases phases = new WantedPhases();
        phases.InitPhase(new List<int>[] { new List<int>() { 1001 } });
        phases.InitPhaseName(new string[] { "ProcessOverPanel/PhaseLV_1" });
        phases.InitBannerPhaseIcon("CommonTips/BannerPanel/Phase", new string[] { "hunter_lv1" });
        phases.InitPromotePhaseIcon(new string[] { "UI_panel_promotion_lv1" });
        PlayerShipData playerShipData = new PlayerShipData(data.ID);
        // Every grid cell is emptied before the equipped pairs are placed, so only units from the
        // input end up equipped.
        playerShipData.grid.TraversalGridContent((shipCell) =>
        {
            shipCell.shipCellStatus = ShipCellStatus.Empty;
            shipCell.unitData = null;
        });
        // Pairs with x equal to 0 stay empty. Each other pair goes to the cell at list position
        // coor.x + coor.y * 3; for example, position 4 is cell (1,1). Identical pairs all resolve
        // to the position of their last copy through LastIndexOf.
        UtilsClass.ListRemoveAction(equiptedUnits, (unit) =>
        {
            if (unit.x == 0)
            {
                return;
            }
            int index = equiptedUnits.LastIndexOf(unit);
            playerShipData.grid.TraversalGridContent((shipCell) =>
            {
                if (index == shipCell.coor.x + shipCell.coor.y * 3)
                {
                    shipCell.shipCellStatus = ShipCellStatus.Equipped;
                    shipCell.unitData = new UnitData(unit.x, unit.y);
                }
            });
        });
        playerShipData.shipLoadLimit = loadLimit;
        // The pilot is seeded from the clock ticks cast to int, so talents beyond the given list
        // can differ from run to run.
        Pilot pilot = new Pilot(pilotID, randomTalents, (int)DateTime.Now.Ticks);
        Singleton<WantedManager>.Instance().InitData(playerShipData,pilot, new ProcessAdvance(advanceLV), phases);
        foreach (int treasure in treasures)
        {
            Singleton<ItemManager>.Instance().AddTreasure(treasure);
        }
        foreach (Vector2Int unit in itemUnits)
        {
            Singleton<ItemManager>.Instance().AddItem(unit.x, unit.y);
        }
        // The test run is kept out of history, and its battle events are cleared, before the start
        // events fire.
        Singleton<WantedManager>.Instance().wantedProcess.saveToHistory = false;
        Singleton<WantedManager>.Instance().wantedProcess.battleEventIDs.Clear();
        Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.enemyIDs[0][0] = enemyID;
        Singleton<TutorialManager>.Instance().SignOut();
        // The init event is triggered before the start event, and the run's panel opens only after
        // both.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startInitProcess);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcess);
        Singleton<WantedManager>.Instance().InitPanel();
    }
}
