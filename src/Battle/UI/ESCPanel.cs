/*
 * Drives the in-battle escape menu, which mirrors the persisted settings in Define.systemValue
 * into its sliders, toggles and dropdowns and writes user changes back into that object, the audio
 * system and Unity's Screen, Application and QualitySettings. Awake looks up every control by name
 * once; each Show re-syncs them all without notification, so filling in the controls does not fire
 * the change handlers below. The base panel routes UI events into the OnClick, OnSliderChanged,
 * OnDropDownChanged and OnValueChanged overrides, keyed by control name. Leaving through Continue
 * saves the system data, and Hide announces a resolution change at most once per open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine.Events;
using Lean.Localization;

/// <summary>
/// Besides settings, this panel exposes the run-level exits (give up, exit to launcher, leave
/// history view, abandon a boss streak), whose visibility Show recomputes from WantedManager's
/// current process each time it opens.
/// </summary>
public class ESCPanel : BasePanel
{
    Slider mainAudio;
    Slider music;
    Slider sound;
    TextMeshProUGUI mainAudioNum;
    TextMeshProUGUI musicNum;
    TextMeshProUGUI soundNum;

    Toggle fullScreenToggle;
    Toggle fullScreenWindowToggle;
    Toggle windowToggle;
    Toggle vSyncToggle;
    Toggle closeSomeVFX;

    Toggle quickSelectSort;
    Toggle quickSelectSortShow;
    Toggle selectPowerShowShipTips;

    Toggle showKeyWord;
    Toggle showUnitColorMark;
    Toggle doubleCheck;
    Toggle yellToggle;
    Toggle pilotMonoToggle;
    Toggle keyboardShowToggle;
    Toggle notBattleRalateHideToggle;
    Toggle upgradePreviewEnableToggle;
    /// <summary>
    /// Fetched again on every Show; Show and the HistoryBack click use it only when it is non-null
    /// and active in the hierarchy.
    /// </summary>
    HistoryProcessStatistics history;

    Toggle usePowerCat;
    Toggle usePowerCatPaw;

    GameObject giveUp;
    GameObject Exit;
    GameObject historyBack;
    GameObject historyFightGiveUp;
    TMP_Dropdown aspectDropdown;
    TMP_Dropdown frameRateDropdown;
    TMP_Dropdown textDropdown;
    /// <summary>
    /// Drives the tab highlight; its index 0, selected in Show, is the system tab paired with
    /// systemObj.
    /// </summary>
    public ButtonSelectGroup selectGroup;
    public GameObject tutorialButton;

    public GameObject systemObj;
    public GameObject gameObj;
    public KeyRebindPanel keyrebindObj;
    public GameObject resetKey;

    public LeanLocalizedTextMeshProUGUI tips;
    /// <summary>
    /// Holds the localization keys for the rotating tips; filled once in Awake.
    /// </summary>
    List<string> tipsStrings = new List<string>();

    protected override void Awake()
    {
        base.Awake();
        // The controls must be bound before anything else touches them, because every handler
        // below dereferences these fields without null checks.
        GetControllers();
        InitTipsStrings();
    }

    /// <summary>
    /// Each string must match a child control name known to GetController; the same names are the
    /// keys the event overrides compare against.
    /// </summary>
    void GetControllers()
    {
        mainAudio = GetController<Slider>("MainAudioSlider");
        music = GetController<Slider>("MusicSlider");
        sound = GetController<Slider>("SoundSlider");
        mainAudioNum = GetController<TextMeshProUGUI>("MainAudioSliderNum");
        musicNum = GetController<TextMeshProUGUI>("MusicSliderNum");
        soundNum = GetController<TextMeshProUGUI>("SoundSliderNum");
        textDropdown = GetController<TMP_Dropdown>("TextDropdown");

        fullScreenToggle = GetController<Toggle>("FullScreenToggle");
        fullScreenWindowToggle = GetController<Toggle>("FullScreenWindowToggle");
        windowToggle = GetController<Toggle>("WindowToggle");

        // The buttons are stored as GameObjects because this panel only toggles their visibility;
        // their clicks arrive through OnClick by name.
        giveUp = GetController<Button>("GiveUp").gameObject;
        Exit = GetController<Button>("Exit").gameObject;
        historyBack = GetController<Button>("HistoryBack").gameObject;
        historyFightGiveUp = GetController<Button>("HistoryFightGiveUp").gameObject;
        aspectDropdown = GetController<TMP_Dropdown>("AspectDropdown");
        frameRateDropdown = GetController<TMP_Dropdown>("FrameRateDropdown");
        vSyncToggle = GetController<Toggle>("vSyncToggle");
        quickSelectSort = GetController<Toggle>("QuickSelectSortToggle");
        quickSelectSortShow = GetController<Toggle>("QuickSelectSortShowToggle");
        selectPowerShowShipTips = GetController<Toggle>("SelectPowerShowShipTipsToggle");
        showKeyWord = GetController<Toggle>("ShowKeyWordToggle");
        showUnitColorMark = GetController<Toggle>("ShowUnitColorToggle");
        yellToggle = GetController<Toggle>("YellToggle");
        pilotMonoToggle = GetController<Toggle>("PilotMonoToggle");
        keyboardShowToggle = GetController<Toggle>("KeyboardShowToggle");
        notBattleRalateHideToggle = GetController<Toggle>("NotBattleRalateHideToggle");
        upgradePreviewEnableToggle = GetController<Toggle>("UpgradePreviewEnableToggle");
        doubleCheck = GetController<Toggle>("DoubleCheckToggle");
        usePowerCat = GetController<Toggle>("UsePowerCatToggle");
        usePowerCatPaw = GetController<Toggle>("UsePowerCatPawToggle");
        closeSomeVFX = GetController<Toggle>("CloseSomeVFXToggle");
    }

    public override void Show()
    {
        base.Show();
        // Clears any resolution flag left over from an earlier open so that Hide fires the event
        // only for changes made during this one.
        changedResolution = false;
        RandomTipsSet();
        mainAudio.value = Define.systemValue.mainAudioNum;
        mainAudioNum.text = Define.systemValue.mainAudioNum.ToString() + "%";
        music.value = Define.systemValue.musicNum;
        musicNum.text = Define.systemValue.musicNum.ToString() + "%";
        sound.value = Define.systemValue.soundNum;
        soundNum.text = Define.systemValue.soundNum.ToString() + "%";
        textDropdown.SetValueWithoutNotify(Define.systemValue.languageIndex);
        // Asks ScreenManager which aspect entry matches the current pixel size and selects it
        // without notification, so opening the menu never re-applies a resolution.
        history = Singleton<UIManager>.Instance().GetPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics);
        Singleton<ScreenManager>.Instance().CheckAction(Screen.width, Screen.height, (index) =>
        {
            aspectDropdown.SetValueWithoutNotify(index);
        });
        // Only the toggle for the current mode is switched on; the other two are left as they
        // were.
        FullScreenMode mode = Screen.fullScreenMode;
        switch (mode)
        {
            case FullScreenMode.ExclusiveFullScreen:
                fullScreenToggle.SetIsOnWithoutNotify(true);
                break;
            case FullScreenMode.FullScreenWindow:
                fullScreenWindowToggle.SetIsOnWithoutNotify(true);
                break;
            case FullScreenMode.Windowed:
                windowToggle.SetIsOnWithoutNotify(true);
                break;
            default:
                break;
        }

        // The stored rate maps onto dropdown entries in the same order OnDropDownChanged uses:
        // 30→0, 60→1, 90→2, 120→3, -1→4. Any other stored value falls to the default branch, which
        // selects entry 1 through the normal value setter.
        switch (Define.systemValue.targetFrameRate)
        {
            case 30:
                frameRateDropdown.SetValueWithoutNotify(0);
                break;
            case 60:
                frameRateDropdown.SetValueWithoutNotify(1);
                break;
            case 90:
                frameRateDropdown.SetValueWithoutNotify(2);
                break;
            case 120:
                frameRateDropdown.SetValueWithoutNotify(3);
                break;
            case -1:
                frameRateDropdown.SetValueWithoutNotify(4);
                break;
            default:
                frameRateDropdown.value = 1;
                break;
        }
        if (Define.systemValue.vSyncCount == 1)
        {
            vSyncToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            vSyncToggle.SetIsOnWithoutNotify(false);
        }
        // The stored flag and the toggle are inverted: a stored 1 shows the toggle off and a
        // stored 0 shows it on, matching the write-back in OnValueChanged.
        if (Define.systemValue.closeSomeVFX == 1)
        {
            closeSomeVFX.SetIsOnWithoutNotify(false);
        }
        else
        {
            closeSomeVFX.SetIsOnWithoutNotify(true);
        }

        // Give-up and Exit are visible only while a wanted process exists and is still During;
        // with no process or a finished one, both are hidden.
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            giveUp.gameObject.SetActive(false);
            Exit.gameObject.SetActive(false);
        }
        else
        {
            if (Singleton<WantedManager>.Instance().wantedProcess.processStatus != WantedProcessStatus.During)
            {
                giveUp.gameObject.SetActive(false);
                Exit.gameObject.SetActive(false);
            }
            else
            {
                giveUp.gameObject.SetActive(true);
                Exit.gameObject.SetActive(true);
            }
        }

        // When the history statistics panel is open, the history back button replaces Exit; this
        // runs after the block above, so it overrides Exit's visibility.
        if (history != null && history.gameObject.activeInHierarchy)
        {
            historyBack.SetActive(true);
            Exit.SetActive(false);
        }
        else
        {
            historyBack.SetActive(false);
        }
        // A won process with onBossSuccessive set shows only the boss-streak give-up and hides
        // both normal exits; as the last check, it wins over the earlier ones.
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processStatus == WantedProcessStatus.Win &&
            Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
        {
            historyFightGiveUp.SetActive(true);
            giveUp.gameObject.SetActive(false);
            Exit.SetActive(false);
        }
        else
        {
            historyFightGiveUp.SetActive(false);
        }

        if (Define.systemValue.quickSelectSort)
        {
            quickSelectSort.SetIsOnWithoutNotify(true);
        }
        else
        {
            quickSelectSort.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.quickSelectSortShow)
        {
            quickSelectSortShow.SetIsOnWithoutNotify(true);
        }
        else
        {
            quickSelectSortShow.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.selectPowerShowShipTips)
        {
            selectPowerShowShipTips.SetIsOnWithoutNotify(true);
        }
        else
        {
            selectPowerShowShipTips.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.showKeyWord)
        {
            showKeyWord.SetIsOnWithoutNotify(true);
        }
        else
        {
            showKeyWord.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.showUnitColorMark)
        {
            showUnitColorMark.SetIsOnWithoutNotify(true);
        }
        else
        {
            showUnitColorMark.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.yellOn)
        {
            yellToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            yellToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.pilotMonoOn)
        {
            pilotMonoToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            pilotMonoToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.keyboardShowOn)
        {
            keyboardShowToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            keyboardShowToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.notBattleRelateHide)
        {
            notBattleRalateHideToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            notBattleRalateHideToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.upgradepreviewenable)
        {
            upgradePreviewEnableToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            upgradePreviewEnableToggle.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.doubleCheck)
        {
            doubleCheck.SetIsOnWithoutNotify(true);
        }
        else
        {
            doubleCheck.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.useCatPower)
        {
            usePowerCat.SetIsOnWithoutNotify(true);
        }
        else
        {
            usePowerCat.SetIsOnWithoutNotify(false);
        }

        if (Define.systemValue.useCatPawPower)
        {
            usePowerCatPaw.SetIsOnWithoutNotify(true);
        }
        else
        {
            usePowerCatPaw.SetIsOnWithoutNotify(false);
        }

        // Each open resets to the system tab, hiding the game settings, the key-reset button and
        // the rebinding panel.
        selectGroup.SetSelected(0);
        systemObj.SetActive(true);
        gameObj.SetActive(false);
        resetKey.SetActive(false);

        keyrebindObj.Hide();

        // The tutorial button and the tips line appear only once the first battle tutorial is
        // finished.
        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_01))
        {
            tutorialButton.gameObject.SetActive(true);
            tips.gameObject.SetActive(true);
        }
        else
        {
            tutorialButton.gameObject.SetActive(false);
            tips.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slider values are treated as percentages: 75 shows "75%", sets a volume of 0.75 and stores
    /// 75; the stored int truncates any fraction. Writing the value back onto the slider keeps it
    /// matched when the change comes from the step methods.
    /// </summary>
    protected override void OnSliderChanged(string sliderName, float value)
    {
        if (sliderName == "MainAudioSlider")
        {
            mainAudio.value = value;
            mainAudioNum.text = value.ToString() + "%";
            // Master volume goes straight to Unity's AudioListener, while music and sound go
            // through AudioManager.
            AudioListener.volume = value / 100;
            Define.systemValue.mainAudioNum = (int)value;
        }
        else if (sliderName == "MusicSlider")
        {
            music.value = value;
            musicNum.text = value.ToString() + "%";
            Singleton<AudioManager>.Instance().ChangeBackgroundMusicValue(value / 100);
            Define.systemValue.musicNum = (int)value;
        }
        else if (sliderName == "SoundSlider")
        {
            sound.value = value;
            soundNum.text = value.ToString() + "%";
            Singleton<AudioManager>.Instance().ChangeSoundValue(value / 100);
            Define.systemValue.soundNum = (int)value;
        }
    }

    /// <summary>
    /// The resolution event goes out once, on closing, even if the aspect changed several times
    /// while the menu was open.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (changedResolution)
        {
            changedResolution = false;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.changedResolution);
        }
    }

    protected override void OnClick(string btnName)
    {
        // Settings changed in the menu live only in Define.systemValue until this save; the other
        // exits shown here do not call it.
        if (btnName == "Continue")
        {
            Hide();
            Singleton<SaveManager>.Instance().SaveSystemData();
        }
        else if (btnName == "Exit")
        {
            // Exit does nothing while a wanted process exists but is no longer During; with no
            // process at all it carries on.
            if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processStatus != WantedProcessStatus.During)
            {
                return;
            }
            Singleton<UIManager>.Instance().ClearHidePanels();
            // If the launcher is already showing, closing the menu is enough.
            if(Singleton<UIManager>.Instance().GetPanelActiveStatus<LauncherPanel>(FilePath.launcherPanel))
            {
                Hide();
                return;
            }
            // A battle still running is flagged over and ended before the launcher is shown; one
            // already at BattleEnd is not ended twice.
            if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
            {
                Singleton<BattleManager>.Instance().battleOver = true;
                Singleton<BattleManager>.Instance().BattleEnd();
            }
            Hide();
            Singleton<WantedManager>.Instance().ShowLauncherPanel(EnemyType.Nomal);
        }
        else if (btnName == "GiveUp")
        {
            // Giving up is not immediate: the confirm panel calls GiveUp only if the player
            // accepts.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("ESCPanel/GiveUpCheckInfo"), GiveUp, true);
            });
        }
        else if (btnName == "Tutorial")
        {
            Hide();
            // The tutorial dictionary opens from inside the loading panel's callback, so it
            // appears behind the loading transition; the three numbers are passed to
            // LoadPanel.Init as given.
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) => {
                loadPanel.Init(() => {
                    Singleton<UIManager>.Instance().ShowPanel<TutorialDicPanel>(FilePath.tutorialDicPanel, UI_Layer.System);
                },0.2f,0.2f,0.01f);
            });
        }
        else if (btnName == "SystemButton")
        {
            selectGroup.SetSelected("SystemButton");
            systemObj.SetActive(true);
            gameObj.SetActive(false);
            resetKey.SetActive(false);
            keyrebindObj.Hide();
        }
        else if (btnName == "GameButton")
        {
            selectGroup.SetSelected("GameButton");
            systemObj.SetActive(false);
            gameObj.SetActive(true);
            resetKey.SetActive(false);
            keyrebindObj.Hide();
        }
        else if(btnName == "KeyRebindButton")
        {
            selectGroup.SetSelected("KeyRebindButton");
            systemObj.SetActive(false);
            gameObj.SetActive(false);
            resetKey.SetActive(true);
            keyrebindObj.Show();
        }
        else if(btnName == "HistoryBack")
        {
            // Acts only while the history statistics panel is still active, re-checking the state
            // Show saw.
            if (history != null && history.gameObject.activeInHierarchy)
            {
                Hide();
                history.BackToHistorySelect();
            }
        }
        else if (btnName == "HistoryFightGiveUp")
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("ESCPanel/GiveUpCheckInfo"), GiveUpHistoryBossFight, true);
            });
        }
        else if (btnName == "ResetKey")
        {
            // Resetting all key bindings also goes through the confirm panel, which calls
            // ResetAllKey on acceptance.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
            {
                panel.Init(LeanLocalization.GetTranslationText("ESCPanel/ResetKeyCehck"), ResetAllKey, true);
            });
        }
        else if (btnName == "TipsButton")
        {
            NextTipsSet();
        }
    }

    void ResetAllKey()
    {
        keyrebindObj.ResetKey();
    }

    /// <summary>
    /// Re-checks the process status because the confirm dialog may be answered after the process
    /// has left During; in that case nothing happens.
    /// </summary>
    void GiveUp()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.processStatus != WantedProcessStatus.During)
        {
            return;
        }
        Singleton<UIManager>.Instance().ClearHidePanels();
        Hide();
        // The tutorial is signed out before the loading transition, and the process is marked lost
        // only once the loading panel runs its callback.
        Singleton<TutorialManager>.Instance().SignOut();
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() => {
                Singleton<WantedManager>.Instance().ProcessOver(WantedProcessStatus.Lose, false);
            });
        });
    }

    /// <summary>
    /// Runs after confirmation; the panel clean-up and the loss are deferred into the loading
    /// panel's callback so that they happen behind the loading screen.
    /// </summary>
    void GiveUpHistoryBossFight()
    {
        Hide();

        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Middle, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
                {
                    Singleton<BattleManager>.Instance().BattleEnd();
                }
                // Panels and background are cleared before OnLose, which then reloads the history
                // statistics or shows the launcher.
                Singleton<UIManager>.Instance().ClearAllPanel();
                Singleton<BackgroundManager>.Instance().HideBackground();
                Singleton<UIManager>.Instance().ClearHidePanels();
                HistoryBossFightProcess.OnLose();

            });
        });
    }

    /// <summary>
    /// Set when the aspect dropdown changes a resolution; Hide consumes it and Show clears it.
    /// </summary>
    bool changedResolution = false;
    /// <summary>
    /// Waits four end-of-frame yields after SetResolution before reading Screen.width and
    /// Screen.height, so that the dropdown, camera size and canvas are refreshed from values taken
    /// on later frames.
    /// </summary>
    System.Collections.IEnumerator DelaySetCameraSize()
    {
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        Singleton<ScreenManager>.Instance().CheckAction(Screen.width, Screen.height, (index) =>
        {
            aspectDropdown.SetValueWithoutNotify(index);
        });
        Singleton<UIManager>.Instance().SetCameraSize();
        Singleton<UIManager>.Instance().RefreshCanvas();
    }

    protected override void OnDropDownChanged(string dropDownName, int value)
    {
        if (dropDownName == "AspectDropdown")
        {
            // Resolution changes are ignored while a loading panel is active; the dropdown keeps
            // the entry the user picked, and the next Show re-syncs it.
            LoadPanel loadPanel = Singleton<UIManager>.Instance().GetPanel<LoadPanel>(FilePath.loadPanel);
            if (loadPanel != null && loadPanel.gameObject.activeInHierarchy)
            {
                return;
            }
            Singleton<ScreenManager>.Instance().SetResolution(value);
            StartCoroutine(DelaySetCameraSize());
            changedResolution = true;
        }
        else if (dropDownName == "FrameRateDropdown")
        {
            // Index to rate: 0→30, 1→60, 2→90, 3→120, 4→-1, which is Unity's platform-default
            // rate; any other index falls back to 60. The applied rate is then stored, so Show can
            // map it back.
            switch (value)
            {
                case 0:
                    Application.targetFrameRate = 30;
                    break;
                case 1:
                    Application.targetFrameRate = 60;
                    break;
                case 2:
                    Application.targetFrameRate = 90;
                    break;
                case 3:
                    Application.targetFrameRate = 120;
                    break;
                case 4:
                    Application.targetFrameRate = -1;
                    break;
                default:
                    Application.targetFrameRate = 60;
                    break;
            }
            Define.systemValue.targetFrameRate = Application.targetFrameRate;
        }
        else if (dropDownName == "TextDropdown")
        {
            // An index with no language entry is ignored, and the stored index stays unchanged.
            if (Launcher.languageDic.ContainsKey(value))
            {
                Define.systemValue.languageIndex = value;
                LeanLocalization.SetCurrentLanguageAll(Launcher.languageDic[value]);
            }
        }
    }

    protected override void OnValueChanged(string toggleName, bool value)
    {
        // The three screen-mode toggles act only when switched on; switching one off changes
        // nothing here, and the mode is not stored in systemValue.
        if (toggleName == "FullScreenToggle")
        {
            if (value)
            {
                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                return;
            }
        }
        else if (toggleName == "FullScreenWindowToggle")
        {
            if (value)
            {
                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                return;
            }
        }
        else if (toggleName == "WindowToggle")
        {
            if (value)
            {
                Screen.fullScreenMode = FullScreenMode.Windowed;
                return;
            }
        }
        else if (toggleName == "vSyncToggle")
        {
            // Only 0 and 1 are used, and the value actually set on QualitySettings is the one
            // stored.
            if (value)
            {
                QualitySettings.vSyncCount = 1;
            }
            else
            {
                QualitySettings.vSyncCount = 0;
            }
            Define.systemValue.vSyncCount = QualitySettings.vSyncCount;
        }
        else if (toggleName == "QuickSelectSortToggle")
        {
            Define.systemValue.quickSelectSort = value;
        }
        else if (toggleName == "QuickSelectSortShowToggle")
        {
            // Any change to the show option, on or off, also switches on quick-select sorting if
            // it was off, updating its toggle without re-entering this handler.
            Define.systemValue.quickSelectSortShow = value;
            if (!Define.systemValue.quickSelectSort)
            {
                Define.systemValue.quickSelectSort = true;
                quickSelectSort.SetIsOnWithoutNotify(true);
            }
        }
        else if (toggleName == "SelectPowerShowShipTipsToggle")
        {
            Define.systemValue.selectPowerShowShipTips = value;
        }
        else if (toggleName == "ShowKeyWordToggle")
        {
            Define.systemValue.showKeyWord = value;
        }
        else if (toggleName == "ShowUnitColorToggle")
        {
            Define.systemValue.showUnitColorMark = value;
            // The next four settings each raise an event so that listeners can redraw with the
            // value just stored.
            Singleton<EventCenter>.Instance().EventTrigger(EventName.upgradeShowMarkChange);
        }
        else if (toggleName == "YellToggle")
        {
            Define.systemValue.yellOn = value;
        }
        else if(toggleName == "PilotMonoToggle")
        {
            Define.systemValue.pilotMonoOn = value;
        }
        else if (toggleName == "KeyboardShowToggle")
        {
            Define.systemValue.keyboardShowOn = value;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.keyboardShowOn);
        }
        else if (toggleName == "NotBattleRalateHideToggle")
        {
            Define.systemValue.notBattleRelateHide = value;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshTreasure);
        }
        else if (toggleName == "UpgradePreviewEnableToggle")
        {
            Define.systemValue.upgradepreviewenable = value;
        }
        else if (toggleName == "DoubleCheckToggle")
        {
            Define.systemValue.doubleCheck = value;
        }
        else if (toggleName == "UsePowerCatToggle")
        {
            Define.systemValue.useCatPower = value;
            // Sprites are reloaded from the new flag before the event, so listeners see the new
            // visuals when it fires.
            PowerVisual.LoadSprite();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.powerVisualChange);
        }
        else if (toggleName == "UsePowerCatPawToggle")
        {
            Define.systemValue.useCatPawPower = value;
            PowerVisual.LoadSprite();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.powerVisualChange);
        }
        else if(toggleName == "CloseSomeVFXToggle")
        {
            // Stores the inverse of the toggle: on stores 0, off stores 1, as read back in Show.
            if (value)
            {
                Define.systemValue.closeSomeVFX = 0;
            }
            else
            {
                Define.systemValue.closeSomeVFX = 1;
            }
        }
    }

    /// <summary>
    /// These step methods move a slider by one percent; Unity's Slider clamps the value to its
    /// range, and a real change flows through the slider's change event.
    /// </summary>
    public void MainAudioUp()
    {
        mainAudio.value += 1;
    }

    public void MainAudioDown()
    {
        mainAudio.value -= 1;
    }

    public void MusicUp()
    {
        music.value += 1;
    }

    public void MusicDown()
    {
        music.value -= 1;
    }

    public void SoundUp()
    {
        sound.value += 1;
    }

    public void SoundDown()
    {
        sound.value -= 1;
    }

    /// <summary>
    /// Builds twelve keys, "ESCTips/100" through "ESCTips/111", in order.
    /// </summary>
    void InitTipsStrings()
    {
        for (int i = 100; i <= 111; i++)
        {
            tipsStrings.Add("ESCTips/" + i.ToString());
        }
    }

    /// <summary>
    /// Shared by the random pick on Show and the step-through on the tips button, so a click
    /// continues from the tip shown.
    /// </summary>
    int currentTipsIndex = 0;
    void NextTipsSet()
    {
        // Wraps to the start: with twelve tips, index 11 advances to 12, which resets to 0.
        currentTipsIndex++;
        if (currentTipsIndex >= tipsStrings.Count)
        {
            currentTipsIndex = 0;
        }
        tips.TranslationName = tipsStrings[currentTipsIndex];
    }

    void RandomTipsSet()
    {
        // The result indexes the list directly, so it must fall below tipsStrings.Count.
        currentTipsIndex = Utils.UtilsClass.SystemRandom(0, tipsStrings.Count);
        tips.TranslationName = tipsStrings[currentTipsIndex];
    }

}
