/*
 * Drives the top banner of a run: it mirrors the player's ship HP and move, coins, advance level,
 * play time, vacation days, talents and the enemy row of the current phase, and it hosts the ESC,
 * restart and new-player tutorial buttons. Init reads starting values from ShipDatasManager and
 * WantedManager. Show refreshes the treasure panel, the ship-type slot, talents and the tutorial
 * button, then subscribes to coin, talent and vacation events; Hide unsubscribes the same five.
 * Update polls the ship every frame and rewrites text only when the cached values differ. Talent
 * slots and phase icons are pooled, and inactive instances are reused before new ones are loaded.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.VFX;


public class BannerPanel : BasePanel, IHideIgnore
{
    public Transform left;
    /// <summary>
    /// Cached in Awake so that Update can rebuild the left column's layout after HP or move text
    /// changes without calling GetComponent each frame.
    /// </summary>
    RectTransform leftRect;
    public Transform center;
    public Transform right;
    public RectTransform down;

    public TMPro.TextMeshProUGUI hpText;
    public Image head;
    /// <summary>
    /// Pool of phase icons; after SetCurrentPhase, entries past the current big phase's enemy count
    /// stay inactive.
    /// </summary>
    public List<BannerPhase> phasesTrans = new();
    /// <summary>
    /// Pool of talent slot widgets; an inactive entry counts as free and is reused before a new one
    /// is loaded.
    /// </summary>
    public List<TalentSlotResult> talentSlotResults = new();
    public PilotBannerHover bannerHover;
    public TMPro.TextMeshProUGUI coinText;

    public TMPro.TextMeshProUGUI advanceLV;
    public TMPro.TextMeshProUGUI timeText;
    public TMPro.TextMeshProUGUI moveText;
    public TMPro.TextMeshProUGUI phaseLVText;

    public GameObject buttonRe;

    /// <summary>
    /// Coin value last committed to the display; RefreshCoin compares it with the run's starCoin
    /// and tweens from it.
    /// </summary>
    int currentCoin;
    /// <summary>
    /// The running count-up tween, killed before a new one starts so that two tweens never write
    /// coinText at the same time.
    /// </summary>
    Tween coinTween;

    /// <summary>
    /// Cached so that Update rewrites the HP text, and plays the gain effect, only when the ship's
    /// values actually change.
    /// </summary>
    int curHP;
    int maxHP;

    int currentMove;
    int maxMove;

    public Image hpImage;
    public Image moveImage;
    public Image coinImage;

    public Transform phaseBase;
    public Image phasesImage;

    /// <summary>
    /// Found lazily among the children, inactive ones included, and then cached.
    /// </summary>
    TreasurePanel treasurePanel;
    public HoverTipsProperty bannerPhaseHoverTips;
    public GameObject advance;
    public Transform slotBase;
    public Transform talentBase;

    public BannerPanelShieldSlot shieldSlot;
    public BannerPanelExchangeSlot exchangeSlot;
    public Button escButton;
    public KeySigner keySignerCore;

    public UIAAHideController vacationDaysButton;
    public TMPro.TextMeshProUGUI vacationDaysText;

    protected override void Awake()
    {
        base.Awake();
        leftRect = left.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Looks up and caches the child TreasurePanel on the first call; every call ends in Init, so
    /// calling this again re-initialises the same panel, which the restart path does after
    /// reloading battle data.
    /// </summary>
    public void InitTreasurePanel()
    {
        if (!treasurePanel)
        {
            treasurePanel = GetComponentInChildren<TreasurePanel>(true);
            treasurePanel.Init();
        }
        else
        {
            treasurePanel.Init();
        }
    }
    /// <summary>
    /// Primes the cached HP and move values, so the first Update sees no difference and plays no
    /// gain effect. Without a wanted process it stops after the ship stats, leaving the portrait,
    /// hover text and coin count as they were.
    /// </summary>
    public void Init()
    {
        InitTreasurePanel();
        ShipData ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        curHP = ship.currentHP;
        maxHP = ship.maxHP;
        hpText.text = $"{curHP}/{maxHP}";

        currentMove = ship.currentMove;
        maxMove = ship.maxMove;
        moveText.text = $"{currentMove}/{maxMove}";

        // Found by name here, overriding any inspector value; SetCurrentPhase writes the big phase
        // icon into it.
        phasesImage = GetController<Image>("PhaseTotalImage");

        if (Singleton<WantedManager>.Instance().wantedProcess == null) return;
        PlayerPilotData data = Singleton<ShipDatasManager>.Instance().currentPilotData;
        head.sprite = data.GetHeadSprite();
        // The hover gets the race, a race label, the localised pilot title and name joined by a
        // spaced hyphen, and the localised description.
        bannerHover.Refresh(data.race, PlayerPilotData.GetRaceText((int)data.race), Lean.Localization.LeanLocalization.GetTranslationText(data.dataPilot.PilotTitle) + " - " + Lean.Localization.LeanLocalization.GetTranslationText(data.dataPilot.PilotName), Lean.Localization.LeanLocalization.GetTranslationText(data.dataPilot.PilotDes));

        currentCoin = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
        coinText.text = currentCoin.ToString();

        // Restart stays hidden until SetReButton turns it on.
        buttonRe.gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        // treasurePanel can still be null if Init has not run, so it is searched for here and
        // refreshed only if found.
        if (treasurePanel)
        {
            treasurePanel.RefreshOnBanner();
        }
        else
        {
            treasurePanel = GetComponentInChildren<TreasurePanel>(true);
            if (treasurePanel)
            {
                treasurePanel.RefreshOnBanner();
            }
        }

        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            // The advance badge is hidden at level 0 and shown otherwise; for example level 2
            // shows the badge with "2". The text is written in both cases.
            if (Singleton<WantedManager>.Instance().wantedProcess.processAdvance.lv == 0) advance.SetActive(false);
            else advance.SetActive(true);
            advanceLV.text = Singleton<WantedManager>.Instance().wantedProcess.processAdvance.lv.ToString();
        }
        else
        {
            advance.SetActive(false);
        }

        // Only one ship-type slot is kept: for a Shield ship the shield slot is loaded once,
        // placed at sibling index 3 of the left column, and any exchange slot is destroyed. The
        // Exchange branch mirrors this, and other ship types leave both slots untouched.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipType == ShipType.Shield)
        {
            if (shieldSlot == null)
            {
                // Loaded under slotBase, then reparented to left without keeping world position
                // and with scale reset, so it takes on the left column's layout.
                shieldSlot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bannerPanelShieldSlot, slotBase).GetComponent<BannerPanelShieldSlot>();
                shieldSlot.transform.SetParent(left, false);
                shieldSlot.transform.SetSiblingIndex(3);
                shieldSlot.transform.localScale = Vector3.one;
            }
            shieldSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
            if (exchangeSlot)
            {
                Destroy(exchangeSlot.gameObject);
            }
        }
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipType == ShipType.Exchange)
        {
            if (exchangeSlot == null)
            {
                exchangeSlot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bannerPanelExchangeSlot, slotBase).GetComponent<BannerPanelExchangeSlot>();
                exchangeSlot.transform.SetParent(left, false);
                exchangeSlot.transform.SetSiblingIndex(3);
                exchangeSlot.transform.localScale = Vector3.one;
            }
            exchangeSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
            if (shieldSlot)
            {
                Destroy(shieldSlot.gameObject);
            }
        }

        RefreshTutorialForNew();
        // RefreshTalent calls SetGridCount on treasurePanel, so it depends on the lookup done
        // above.
        RefreshTalent();

        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            bannerPhaseHoverTips.des = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.bannerIconHoverTips;
        }

        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.addCoin, AddCoin);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.costCoin, CostCoin);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.AddTalent, TalentUpdate);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.vacationShow, VacationShow);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.vacationHide, VacationHide);

        // Rebuilds the bottom bar at once so its layout reflects the slots and talents just
        // toggled.
        LayoutRebuilder.ForceRebuildLayoutImmediate(down);
    }

    /// <summary>
    /// Does nothing without a wanted process. Otherwise it hides every pooled slot, then
    /// reactivates one slot per pilot talent in list order, so removed talents disappear while the
    /// pool itself never shrinks. talentBase is hidden when the pilot has no talents.
    /// </summary>
    private void RefreshTalent()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            foreach (TalentSlotResult item in talentSlotResults)
            {
                item.gameObject.SetActive(false);
            }
            foreach (TalentSkill item in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            {
                RefreshTalent(item, Tool.Database.DataTalentManager.Instance().GetDataByID(item.talent.id), talentBase);
            }
            if (Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills.Count == 0) talentBase.gameObject.SetActive(false);
            else talentBase.gameObject.SetActive(true);

            treasurePanel.SetGridCount();

            SetTalentGrid();
        }
    }
    public void SetTalentGrid()
    {
        StartCoroutine(TalentGrid());
    }
    /// <summary>
    /// Waits for two end-of-frame points before rebuilding the talent area's parent layout, giving
    /// newly activated slots time to take their sizes.
    /// </summary>
    IEnumerator TalentGrid()
    {
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        LayoutRebuilder.ForceRebuildLayoutImmediate(talentBase.parent.GetComponent<RectTransform>());
    }
    /// <summary>
    /// Takes the first inactive pooled slot. If there is none, it loads a new one, adds it to the
    /// pool and runs Init; otherwise it only refreshes the info. In both cases it attaches the
    /// skill, parents the slot under baseTran at zero local position and unit scale, and activates
    /// it, which marks the slot as used for the next call.
    /// </summary>
    public void RefreshTalent(TalentSkill skill, DataTalent dataTalent, Transform baseTran)
    {
        TalentSlotResult talentSlotResult = null;
        foreach (TalentSlotResult item in talentSlotResults)
        {
            if (item.gameObject.activeSelf == false)
            {
                talentSlotResult = item;
                break;
            }
        }
        if (!talentSlotResult)
        {
            talentSlotResult = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.talentSlotResult).GetComponent<TalentSlotResult>();
            talentSlotResults.Add(talentSlotResult);
            talentSlotResult.Init(dataTalent, 0, true);
        }
        else
        {
            talentSlotResult.RefreshInfo(dataTalent);
        }
        talentSlotResult.SignSkill(skill);
        talentSlotResult.transform.SetParent(baseTran);
        talentSlotResult.transform.localPosition = Vector3.zero;
        talentSlotResult.transform.localScale = Vector3.one;
        talentSlotResult.gameObject.SetActive(true);
    }

    /// <summary>
    /// Showing restart is refused until the restart tutorial is over, and the button is forced
    /// hidden instead; hiding always goes through.
    /// </summary>
    public void SetReButton(bool status)
    {
        if (status && !Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Re))
        {
            buttonRe.gameObject.SetActive(false);
            return;
        }
        buttonRe.gameObject.SetActive(status);
    }

    public override void Hide()
    {
        base.Hide();
        // Restart is also hidden here, so it does not reappear when the banner is next shown.
        buttonRe.gameObject.SetActive(false);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.addCoin, AddCoin);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.costCoin, CostCoin);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.AddTalent, TalentUpdate);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.vacationShow, VacationShow);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.vacationHide, VacationHide);

    }
    /// <summary>
    /// The talent id is ignored; any talent event rebuilds the whole talent row.
    /// </summary>
    private void TalentUpdate(int id)
    {
        RefreshTalent();
    }
    protected override void OnClick(string btnName)
    {
        // ESC toggles the ESC panel: it is created if it does not exist yet, hidden without being
        // destroyed if it is active, and otherwise the existing instance is shown again.
        if (btnName == "ESC")
        {
            var escPanel = Singleton<UIManager>.Instance().GetPanel<ESCPanel>(FilePath.escPanel);
            if (!escPanel)
            {
                Singleton<UIManager>.Instance().ShowPanel<ESCPanel>(FilePath.escPanel, UI_Layer.Overlay, null, false);
                return;
            }
            if (escPanel.gameObject.activeInHierarchy)
            {
                Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.escPanel);
                return;
            }
            else
            {
                if (!escPanel.gameObject.activeInHierarchy)
                {
                    Singleton<UIManager>.Instance().ShowPanel<ESCPanel>(FilePath.escPanel, UI_Layer.Overlay, null, false);
                }
            }
        }
        else if (btnName == "Re")
        {
            // Outside a wanted process the button can only open the launcher, and only when
            // gameMaster is set.
            if (Singleton<WantedManager>.Instance().wantedProcess == null)
            {
                if (Define.gameMaster)
                {
                    Singleton<WantedManager>.Instance().ShowLauncherPanel(EnemyType.Nomal);
                }
                return;
            }
            if (Singleton<WantedManager>.Instance().wantedProcess != null)
            {
                if (Singleton<WantedManager>.Instance().wantedProcess.processStatus == WantedProcessStatus.Lose)
                {
                    return;
                }
            }


            // Restart is refused after a loss, after the battle has ended, and outside battle.
            if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.BattleEnd || !Singleton<BattleManager>.Instance().inBattle)
            {
                return;
            }

            // Behind a load screen, the restart ends the current battle, reloads the stored
            // temporary battle state, re-initialises the treasure panel, records a reload in the
            // statistics and adds one to reCount, then rebuilds the refit, talents and inventory.
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    Singleton<BattleManager>.Instance().inBattle = false;
                    Singleton<BattleManager>.Instance().BattleEnd();
                    BattleTempData.TempLoad();
                    InitTreasurePanel();
                    Singleton<WantedManager>.Instance().wantedProcess.processStatistics.EnterTimeLoad();
                    Singleton<WantedManager>.Instance().wantedProcess.processStatistics.reCount += 1;
                    ShipRefitController.CreateShipRefit();
                    RefreshTalent();
                    Singleton<UIManager>.Instance().ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top, null, false);
                    Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                    buttonRe.gameObject.SetActive(false);

                    // The ship data has just been reloaded, so any existing ship-type slot is
                    // re-bound to it.
                    if (shieldSlot != null)
                    {
                        shieldSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
                    }
                    if (exchangeSlot != null)
                    {
                        exchangeSlot.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
                    }

                    // In the normal flow, the background for the current phase's reward is loaded
                    // and the wanted panel reopened, where choosing an enemy enters battle, and
                    // reOver is fired. In a successive boss fight, the history background and boss
                    // panel are shown instead, and reOver is not fired.
                    if (!Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
                    {
                        DataReward dataReward = DataRewardManager.Instance().GetDataByPhase(Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentPhase());
                        Singleton<BackgroundManager>.Instance().LoadBackground(dataReward.BackgroundPath);
                        Singleton<UIManager>.Instance().ShowPanel<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle, delegate (WantedPanel panel)
                        {
                            panel.Init(Singleton<WantedManager>.Instance().wantedProcess.currentWanted, delegate (DataEnemyShip dataEnemyShip, int enemyPilotshipID)
                            {
                                Singleton<WantedManager>.Instance().EnterTheBattle(dataEnemyShip, enemyPilotshipID);
                            });
                        });
                        Singleton<EventCenter>.Instance().EventTrigger(EventName.reOver);
                    }
                    else
                    {
                        Singleton<BackgroundManager>.Instance().LoadBackgounrdCommon(FilePath.historyground + "HistoryBackground");
                        Singleton<UIManager>.Instance().ShowPanel<HistoryBossFight>(FilePath.historyBossFight, UI_Layer.Middle, delegate (HistoryBossFight panel)
                        {
                            panel.Refresh();
                        });
                    }
                }, 1, 0.5f, 0.2f);
            });
        }
        else if (btnName == "TutorialForNew")
        {
            // Opens the tutorial dictionary behind a short load screen.
            Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
            {
                loadPanel.Init(() =>
                {
                    Singleton<UIManager>.Instance().ShowPanel<TutorialDicPanel>(FilePath.tutorialDicPanel, UI_Layer.System);
                }, 0.2f, 0.2f, 0.01f);
            });
        }


    }

    /// <summary>
    /// lastDays starts at -1, so the first check after the days button appears differs from any
    /// real day count and writes the text.
    /// </summary>
    int curDays = 0;
    int lastDays = -1;

    /// <summary>
    /// Set and cleared by the vacationShow and vacationHide events; while it is true, the days
    /// button is kept hidden.
    /// </summary>
    bool vacationShow = false;

    void Update()
    {
        ShipData ship = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
        if (ship == null) return;
        if (curHP != ship.currentHP || maxHP != ship.maxHP)
        {
            // The gain effect plays only when the current or max value rises. For example, 10/20
            // to 12/20 pulses hpImage, while 12/20 to 8/20 only updates the text.
            if (curHP < ship.currentHP || maxHP < ship.maxHP)
            {
                Singleton<UIManager>.Instance().ImageEffect(hpImage);
            }
            curHP = ship.currentHP;
            maxHP = ship.maxHP;

            hpText.text = $"{curHP}/{maxHP}";

            LayoutRebuilder.ForceRebuildLayoutImmediate(leftRect);
        }
        if (currentMove != ship.currentMove || maxMove != ship.maxMove)
        {
            if (currentMove < ship.currentMove || maxMove < ship.maxMove)
            {
                Singleton<UIManager>.Instance().ImageEffect(moveImage);
            }
            currentMove = ship.currentMove;
            maxMove = ship.maxMove;

            moveText.text = $"{currentMove}/{maxMove}";
            LayoutRebuilder.ForceRebuildLayoutImmediate(leftRect);
        }


        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            timeText.text = Singleton<WantedManager>.Instance().wantedProcess.processStatistics.gamteTimeString;
        }

        // The days button is hidden while the vacation event is shown; otherwise it is shown only
        // while VacationEventPanel.onVacation is set.
        if (vacationShow)
        {
            if (vacationDaysButton.gameObject.activeSelf)
            {
                vacationDaysButton.Hide();
            }
        }
        else
        {
            if (!vacationDaysButton.gameObject.activeSelf && VacationEventPanel.onVacation)
            {
                vacationDaysButton.Show();
            }
        }

        // The text is reformatted only when the day count changes, with the day count filled into
        // the localised title template.
        if (vacationDaysButton.gameObject.activeSelf)
        {
            curDays = Singleton<WantedManager>.Instance().wantedProcess.currentDays;
            if (curDays != lastDays)
            {
                vacationDaysText.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("VacationEventPanel/Title"), curDays);
                lastDays = curDays;
            }

        }
    }

    void VacationShow()
    {
        vacationShow = true;
    }
    void VacationHide()
    {
        vacationShow = false;
    }

    /// <summary>
    /// Plays the coin-gain effect at a random screen position with the gained amount and the gain
    /// sound, then tweens the display.
    /// </summary>
    private void AddCoin(int count)
    {
        Effect_GetCoin coin = Singleton<UIManager>.Instance().ScreenEffectRandomPos("UI_GetCoin").GetComponent<Effect_GetCoin>();
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Money/Money_Get");
        coin.Init(count);

        RefreshCoin();
    }

    /// <summary>
    /// Spawns the coin-loss effect at the coin icon, with z flattened to 0, and passes the amount
    /// to its SpawnCount, so a cost of 5 gives 5.
    /// </summary>
    private void CostCoin(int count)
    {
        Vector3 pos = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).coinImage.transform.position;
        pos = new(pos.x, pos.y, 0);
        VisualEffect visualEffect = Singleton<UIManager>.Instance().VFXUIEffect("UI_LoseCoin", pos);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Money/Money_Lost");
        visualEffect.SetInt("SpawnCount", count);

        RefreshCoin();
    }

    /// <summary>
    /// If starCoin differs from the shown value, the displayed number counts from the old value to
    /// the new one over one second, for example 40 to 55. currentCoin takes the target at once, so
    /// a second change during a tween restarts from the previous target rather than from the number
    /// on screen.
    /// </summary>
    public void RefreshCoin()
    {
        if (currentCoin != Singleton<WantedManager>.Instance().wantedProcess.starCoin)
        {
            if (coinTween != null) coinTween.Kill();
            int coinVal = currentCoin;
            currentCoin = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
            Singleton<UIManager>.Instance().ImageEffect(coinImage);
            coinTween = DOTween.To(() => coinVal, (end) => coinVal = end, currentCoin, 1).OnUpdate(() =>
            {
                coinText.text = coinVal.ToString();
            });
        }
    }

    public void SetPhaseText()
    {
        phaseLVText.text = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.GetCurrentProcess();
    }

    public Button tutorialForNew;

    /// <summary>
    /// The button is shown only once the wanted tutorial is over and the save's totalLV is at most
    /// 5; for example, 5 shows it and 6 hides it.
    /// </summary>
    public void RefreshTutorialForNew()
    {
        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Wanted))
        {
            if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().totalLV <= 5)
            {
                tutorialForNew.gameObject.SetActive(true);
                return;
            }
        }

        tutorialForNew.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilt only when SetCurrentPhase grows the phase icon pool.
    /// </summary>
    public RectTransform centerLayout;
    /// <summary>
    /// Sets the big phase icon and text, hides every pooled icon, then fills one icon per enemy of
    /// the current big phase, passing the pool to CreateResourcesByLowUse before each index is
    /// used. Icons before currentSmallPhase are defeated and icons after it are normal. The current
    /// one is defeated if its battle was won, and in battle otherwise. For example, with 4 enemies
    /// and small phase 2, icons 0 and 1 are defeated, 2 is in battle and 3 is normal.
    /// </summary>
    public void SetCurrentPhase()
    {
        WantedPhases phases = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases;

        int bigID = phases.currentBigPhase;
        int smallID = phases.currentSmallPhase;

        phasesImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + phases.bigbannerPhaseIconPath[bigID]);

        SetPhaseText();

        int lastCount = phasesTrans.Count;

        foreach (BannerPhase item in phasesTrans)
        {
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < phases.phases[phases.currentBigPhase].Count; i++)
        {
            Utils.UtilsClass.CreateResourcesByLowUse(phasesTrans, phaseBase, FilePath.bannerPhase);

            DataEnemyShip des = DataEnemyShipManager.Instance().GetDataByID(Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.enemyIDs[bigID][i]);
            // Missing enemy data logs the id, reports a process error to SaveManager and stops,
            // leaving later icons unset and skipping the layout rebuild.
            if (des == null)
            {
                Debug.LogError("dataID is null : " + Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.enemyIDs[bigID][i].ToString());
                Singleton<SaveManager>.Instance().ProcessError();
                return;
            }
            phasesTrans[i].Init(des);
            if (i < smallID)
            {
                phasesTrans[i].SetDefeated();
            }
            else if (i > smallID)
            {
                phasesTrans[i].SetNormal();
            }
            else
            {
                if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null && Singleton<WantedManager>.Instance().wantedProcess.currentWanted.battleOver == WantedProcessStatus.Win)
                {
                    phasesTrans[i].SetDefeated();
                }
                else
                {
                    phasesTrans[i].SetBattle();
                }
            }
        }

        if (lastCount != phasesTrans.Count)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(centerLayout);
        }
    }

    /// <summary>
    /// Marks the icon at currentSmallPhase as defeated, guarded only against an empty pool, and
    /// hides restart.
    /// </summary>
    public void SetCurrentPhaseDefeat()
    {
        if (phasesTrans.Count > 0)
            phasesTrans[Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase].SetDefeated();
        buttonRe.gameObject.SetActive(false);
    }
}
