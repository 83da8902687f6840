/*
 * Runs one play-through, called a wanted process, from start or a loaded save to its end. Init and
 * InitData store the ship and pilot, build a fresh WantedProcess and EventProcess, then warp in
 * and raise the start events. NewWanted and SetWanted roll the enemy, reward and event group for
 * the current phase into wantedProcess.currentWanted. EnterTheBattle then hands control to
 * BattleManager with BattleEndCallback, which records the result and either shows the reward panel
 * or calls ProcessOver. ProcessOver works out the experience total, and ProcessOverOver saves,
 * sets wantedProcess to null and returns to the launcher or ship select. Most methods dereference
 * wantedProcess, so they need a run in progress, while pending choices in
 * eventProcess.choiceProcessList are re-shown on load and removed when their panel ends.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using Utils;

/// <summary>
/// 通缉流程管理器，核心逻辑处理
/// </summary>
public class WantedManager : Singleton<WantedManager>
{
    /// <summary>
    /// State of the run in progress. InitData creates it, and HistoryOver, the launcher and
    /// ship-select teardowns and ProcessOverOver set it to null. Load reads it without creating it,
    /// so it must already hold the restored run when Load is called.
    /// </summary>
    public WantedProcess wantedProcess;
    /// <summary>
    /// Tracks the event in progress (currentEvent, currentOption, currentEncounterEventsReplaces)
    /// and the choices still pending in choiceProcessList. LoadEventAndChoice uses it to reopen
    /// them after a reload.
    /// </summary>
    public EventProcess eventProcess;

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void Init(PlayerShipData playerShipData, Pilot pilot, ProcessAdvance processAdvance, WantedPhases wantedPhases)
    {
        //初始化一些
        InitData(playerShipData, pilot, processAdvance, wantedPhases);

        // Everything after InitData runs inside the warp callback, so listeners of the three start
        // events already see the new ship, pilot and process. The events fire in a fixed order:
        // startInitProcess, then startProcess, then startProcessAfter last.
        Singleton<BackgroundManager>.Instance().WarpBegin(() =>
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startInitProcess);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcess);
            Singleton<AudioManager>.Instance().PlayBackgroundMusicImmediately(FilePath.music + "wanted");
            // While the wanted tutorial is not finished, no inventory, banner or wanted panel is
            // opened here, and NewWanted is not called from this path.
            if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Wanted))
            {
                InitPanel();
            }

            Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcessAfter);
        });
    }

    /// <summary>
    ///  初始化一些数据，历史内存和本场内存
    /// </summary>
    public void InitData(PlayerShipData playerShipData, Pilot pilot, ProcessAdvance processAdvance,WantedPhases wantedPhases)
    {
        // Later steps read these two values back from ShipDatasManager, for example EnterTheBattle
        // passes currentPlayerShipData to the battle grid.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData = playerShipData;
        Singleton<ShipDatasManager>.Instance().currentPilotData = new PlayerPilotData(pilot);

        // Each new run gets its own WantedProcess. Its Init receives processAdvance, which
        // ShowRewardPanel later reads for advance_halfrepair.
        wantedProcess = new WantedProcess();
        wantedProcess.Init(processAdvance, wantedPhases);
        // Starts with an empty set of pending events and choices, so a new run has nothing to
        // resume.
        eventProcess = new EventProcess();

        Singleton<TutorialManager>.Instance().SignIn();
        // Creates the refit ship view. PreEnterTheBattle moves it off screen, the battle load
        // destroys it, and ShowRewardPanel creates it again.
        ShipRefitController.CreateShipRefit();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void InitPanel()
    {
        //道具栏
        Singleton<UIManager>.Instance()
            .ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);
        //加载面板
        Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
        {
            ((BannerPanel)panel).Init();
            // NewWanted is called only after the banner panel exists. That way its own
            // GetPanel<BannerPanel> lookup finds the panel, and SetCurrentPhase then shows the
            // phase just rolled.
            NewWanted();
            ((BannerPanel)panel).SetCurrentPhase();
        });
    }

    /// <summary>
    /// 从存档中加载游戏，请注意此方法逻辑与InitPanel冗余
    /// </summary>
    public void Load()
    {
        //检查是否已结束
        if (wantedProcess.processStatus != WantedProcessStatus.Normal)
        {
            // A saved run that already ended, with a status other than Normal, goes straight to
            // the end screen. Passing false skips EndSave, because this restores an ending and
            // does not finish a run.
            ProcessOver(wantedProcess.processStatus,false);
            return;
        }

        // The background comes from the reward data row of the current phase, the same lookup
        // BattleEndCallback uses after a win.
        DataReward data = DataRewardManager.Instance().GetDataByPhase(wantedProcess.wantedPhases.GetCurrentPhase());
        Singleton<BackgroundManager>.Instance().LoadBackground(data.BackgroundPath);
        Singleton<AudioManager>.Instance()
            .PlayBackgroundMusics(FilePath.music + "Hangover_v1.1", FilePath.music + "Holiday2",
                FilePath.music + "Holiday3",
                FilePath.music + "Holiday4");
        //加载监听
        wantedProcess.InitListener();
        //初始化天赋
        Singleton<ShipDatasManager>.Instance().currentPilotData.InitTalent();

        // Load does not go through InitData, so the tutorial sign-in and startProcess event are
        // repeated here. startProcessAfter fires further down on both the tutorial and
        // non-tutorial paths.
        Singleton<TutorialManager>.Instance().SignIn();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcess);
        //初始化面板
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Wanted))
        {
            // Tutorial still running: only the refit ship and the after-start event are restored,
            // and no banner, inventory, wanted or reward panel is opened.
            ShipRefitController.CreateShipRefit();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcessAfter);
            return;
        }
        //加载面板
        Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
        {
            ((BannerPanel)panel).Init();

            ((BannerPanel)panel).SetCurrentPhase();
        });
        // The refit ship and startProcessAfter come after the banner request here, while Init
        // raises startProcessAfter after InitPanel. Keep that order if listeners rely on the
        // panels.
        ShipRefitController.CreateShipRefit();
        
        // Raised before the inventory panel is shown. In Init, InitPanel shows the inventory panel
        // before this same event.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startProcessAfter);
        //道具栏
        Singleton<UIManager>.Instance()
            .ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);

        //通缉还没开始
        if (wantedProcess.currentWanted.battleOver == WantedProcessStatus.NotStart)
        {
            // The saved target was rolled but never fought. Because currentWanted is not null and
            // battleOver is NotStart, NewWanted takes its reuse branch: it shows this same target
            // and then resumes pending events.
            NewWanted();
            return;
        }

        //战斗结束
        if (!wantedProcess.currentWanted.bountyOver)
        {
            // The battle is over but the bounty was not collected. The reward panel is rebuilt
            // from currentWanted with showCheck false, and pending events resume only after the
            // panel has shown.
            ShowRewardPanel((EnemyType)wantedProcess.currentWanted.enemyData.EnemyType, () =>
            {
                LoadEventAndChoice();
            },false);
        }
        else
        {
            // The bounty was already taken, so the run was in its event days. The vacation panel
            // is rebuilt from the saved event group and currentDays before it shows, and pending
            // events resume after it shows.
            Singleton<UIManager>.Instance().ShowPanelCallbackBeforeAndAftarShow<VacationEventPanel>(
                FilePath.vacationEventPanel, UI_Layer.Bottom,
                (panel) =>
                {
                    panel.Init(wantedProcess.currentWanted.eventGroup,wantedProcess.currentDays,false);
                }, (panel)=>
                {
                    LoadEventAndChoice();
                });
        }
    }

    /// <summary>
    /// Restores interrupted UI after a reload or a reused wanted. A currentEvent of 0 means no
    /// event was open; any other value reopens that event at the saved option with its saved
    /// replacements.
    /// </summary>
    private void LoadEventAndChoice()
    {
        if (eventProcess.currentEvent != 0)
        {
            // The saved option index goes straight to EncounterEvent.Event, so the event continues
            // from the step the player had reached.
            int count = eventProcess.currentOption;
            EncounterEvent.Event(eventProcess.currentEvent,eventProcess.currentEncounterEventsReplaces,count,false);
        }
        //处理遗留choice
        if (eventProcess.choiceProcessList.Count > 0)
        {
            // Each pending choice is shown in its own forced-new ChoicePanel. One with units opens
            // a unit choice and skips the treasure check, so a choice holding both only shows
            // units. One with neither opens nothing and stays in the list.
            foreach (var choice in eventProcess.choiceProcessList)
            {
                if (choice.units.Count > 0)
                {
                    // Null callbacks are passed, and ShowChiocesAndSave still adds the removal
                    // from choiceProcessList, so the entry leaves the list once that panel ends.
                    ShowChiocesAndSave(choice,null,null);
                    continue;
                }

                if (choice.treasures.Count > 0)
                {
                    ShowTreasureChiocesAndSave(choice,null,null);
                }
            }
        }
    }

    /// <summary>
    /// Shows a past run from the history browser. It rebuilds the background, banner, refit ship,
    /// inventory and music like Load, and adds a statistics panel filled from the given directory
    /// and history panel. It expects ShipDatasManager to already hold the pilot data, because it
    /// calls InitTalent on it.
    /// </summary>
    public void LoadHistory(System.IO.DirectoryInfo info,HistoryPanel historyPanel)
    {
        // Uses the fixed history background instead of the phase reward background that Load uses.
        Singleton<BackgroundManager>.Instance().LoadBackgounrdCommon(FilePath.historyground + "HistoryBackground");
        //初始化天赋
        Singleton<ShipDatasManager>.Instance().currentPilotData.InitTalent();
        //加载面板
        Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
        {
            ((BannerPanel)panel).Init();
            ((BannerPanel)panel).SetCurrentPhase();
        });
        // The refit ship is created here, and the history battle callback creates it again after a
        // win.
        ShipRefitController.CreateShipRefit();
        //道具栏
        Singleton<UIManager>.Instance()
            .ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);
        //result panel
        Singleton<UIManager>.Instance()
            .ShowPanel<HistoryProcessStatistics>(FilePath.historyProcessStatistics, UI_Layer.Top, 
                (panel) =>
                {
                    // The statistics panel gets the save directory and the calling HistoryPanel to
                    // build its view.
                    panel.Init(info,historyPanel);
                });
        Singleton<AudioManager>.Instance()
            .PlayBackgroundMusics(FilePath.music + "Hangover_v1.1", FilePath.music + "Holiday2",
                FilePath.music + "Holiday3",
                FilePath.music + "Holiday4");
    }

    /// <summary>
    /// Leaves the history view. It hides the banner, inventory and background, detaches the process
    /// listeners, then drops the process and clears ship data. wantedProcess must be non-null here,
    /// because ClearListener is called on it without a check.
    /// </summary>
    public void HistoryOver()
    {
        Singleton<UIManager>.Instance().HidePanel(FilePath.bannerPanel);
        Singleton<UIManager>.Instance().HidePanel(FilePath.inventoryPanel);
        Singleton<BackgroundManager>.Instance().HideBackground();
        wantedProcess.ClearListener();
        wantedProcess = null;
        Singleton<ShipDatasManager>.Instance().Clear();
    }

    /// <summary>
    /// 创建通缉
    /// </summary>
    public void NewWanted()
    {
        // A new target is rolled when there is none yet or the current one has already been fought
        // (won or lost). Rolling, saving and refreshing the banner all happen inside the panel
        // callback, after SetWanted has stored the new wanted.
        if (wantedProcess.currentWanted == null || wantedProcess.currentWanted.battleOver != WantedProcessStatus.NotStart)
        {
            Singleton<UIManager>.Instance().ShowPanel<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle,
                (panel) =>
                {
                    Wanted wanted = SetWanted();
                    panel.Init(wanted, EnterTheBattle);
                    // Saving right after SetWanted writes the rolled target into the save, so a
                    // reload takes the NotStart branch of Load and shows the same target again.
                    Singleton<SaveManager>.Instance().Save();
                    BannerPanel bannerPanel =
                        Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
                    if (bannerPanel != null)
                    {
                        bannerPanel.SetCurrentPhase();
                    }
                });
        }
        else
        {
            // A rolled but unfought target is reused without re-rolling. Pending events and
            // choices are reopened only after the panel has shown.
            Singleton<UIManager>.Instance().ShowPanelCallbackBeforeAndAftarShow<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle,
                (panel) =>
                {
                    panel.Init(wantedProcess.currentWanted, EnterTheBattle);
                }, (panel) =>
                {
                    LoadEventAndChoice();
                });
        }
    }

    /// <summary>
    /// 重新随机本关
    /// </summary>
    public void RerollWanted()
    {
        // Rolls a different enemy for the current phase from enemyPool. A result of -1 means
        // nothing could be picked, and the method returns with the current panel, save and event
        // left as they were.
        wantedProcess.wantedPhases.ReRandomCurrentEnemyID(wantedProcess.enemyPool);
        if (wantedProcess.wantedPhases.GetCurrentEnemyID() == -1)
        {
            return;
        }

        Singleton<UIManager>.Instance()
            .ShowPanel<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle, (panel) =>
            {
                Wanted wanted = SetWanted();

                panel.Init(wanted, EnterTheBattle);
                Singleton<SaveManager>.Instance().Save();
                BannerPanel bannerPanel =
                    Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
                if (bannerPanel != null)
                {
                    bannerPanel.SetCurrentPhase();
                }
            });
        // Only a successful reroll raises wantedRefresh. It is raised when the panel show is
        // requested, not from inside the panel callback.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.wantedRefresh);
    }

    public void RerollWanted(int id)
    {
        // Writes the given enemy ID directly into the slot for the current big and small phase, so
        // SetWanted reads it through GetCurrentEnemyID. This overload skips the -1 check and the
        // wantedRefresh event.
        wantedProcess.wantedPhases.enemyIDs[wantedProcess.wantedPhases.currentBigPhase][
            wantedProcess.wantedPhases.currentSmallPhase] = id;

        Singleton<UIManager>.Instance()
            .ShowPanel<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle, (panel) =>
            {
                SetWanted();

                // SetWanted has already stored the new wanted on the process, so that stored value
                // is passed in and its return value is ignored.
                panel.Init(Singleton<WantedManager>.Instance().wantedProcess.currentWanted, EnterTheBattle);
                Singleton<SaveManager>.Instance().Save();
                BannerPanel bannerPanel =
                    Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
                if (bannerPanel != null)
                {
                    bannerPanel.SetCurrentPhase();
                }
            });
    }

    /// <summary>
    /// 推进到下一阶段,
    /// </summary>
    public void SearchWanted(System.Action callback = null)
    {
        
        // AddCurrentPhase returning false means the phase did not advance. Nothing is shown, and
        // the callback is not called.
        if (!wantedProcess.wantedPhases.AddCurrentPhase())
        {
            return;
        }

        // Landing on small phase 0 means a new big phase began. The treasure pool is updated for
        // that big phase, and a warp plays before the optional callback and NewWanted run, in that
        // order.
        if (wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            wantedProcess.AddAndRemoveTreasurePoolByPhase(wantedProcess.wantedPhases.currentBigPhase);
            Singleton<BackgroundManager>.Instance().WarpBegin(() =>
            {
                if (callback != null)
                {
                    callback();
                }

                NewWanted();
            },false);
        }
        else
        {
            // Within the same big phase there is no warp, and the callback is never called on this
            // path.
            NewWanted();
        }
    }

    /// <summary>
    /// Adds a pending choice and saves at once, so the choice survives a reload. LoadEventAndChoice
    /// re-shows it, and the ...AndSave panels remove it when they end.
    /// </summary>
    public void SignChoiceProcess(ChoiceProcess choice)
    {
        eventProcess.choiceProcessList.Add(choice);
        Singleton<SaveManager>.Instance().Save();
    }

    /// <summary>
    /// 进入战斗前的处理，
    /// </summary>
    private void PreEnterTheBattle()
    {
        // The refit ship exists only outside battle. It slides to x = 15 over 1.5 seconds with an
        // InSine ease before the load panel destroys it.
        if (ShipRefitController.shipRefitController != null)
        {
            ShipRefitController.shipRefitController.transform.DOMoveX(15, 1.5f).SetEase(Ease.InSine);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Flyby/Flyby");
        }

        // The run save and BattleTempData.TempSave both happen before any panel is hidden or the
        // battle is built.
        Singleton<SaveManager>.Instance().Save();
        BattleTempData.TempSave();
        //关闭所有面板
        Singleton<UIManager>.Instance()
            .HidePanelNoDestroy(FilePath.inventoryPanel);
        Singleton<UIManager>.Instance()
            .HidePanelNoDestroy(FilePath.bannerPanel);
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.monologuePanel);
        // Panels hidden here with this manager as owner are brought back by ShowAllPanel(this) in
        // the battle-grid ready callback of EnterTheBattle and EnterHistoryBattle.
        Singleton<UIManager>.Instance().HideAllPanel(this);
    }

    /// <summary>
    /// The enemy is removed from enemyPool before the battle, so later rerolls cannot pick it again
    /// even if the battle is lost or reloaded. The statistics record the entry time before the load
    /// panel starts.
    /// </summary>
    public void EnterTheBattle(DataEnemyShip dataEnemyShip, int battleEventID)
    {
        //移除通缉目标记录
        wantedProcess.enemyPool.Remove(dataEnemyShip.ID);
        PreEnterTheBattle();
        wantedProcess.processStatistics.EnterTimeSave();

        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                // The refit ship is destroyed only once the load panel reaches its callback, after
                // it has had time to fly off.
                ShipRefitController.DestroyShipRefit();
                // A fresh EnemyShipData is built from the enemy ID for each battle. The first
                // callback restores the panels hidden by PreEnterTheBattle, and BattleEndCallback
                // receives the result.
                Singleton<BattleManager>.Instance().InitBattleGrid(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, new EnemyShipData(dataEnemyShip.ID), battleEventID,() =>
                {
                    Singleton<UIManager>.Instance().ShowAllPanel(this);
                }, BattleEndCallback);

                Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel,UI_Layer.Top,(panel)=>
                {
                    // Passes true to SetReButton on the banner for the battle; the history win
                    // path sets it back to false.
                    panel.SetReButton(true);
                });
            },1,0.5f,0.2f);
        });
    }

    /// <summary>
    /// Handles the end of a normal run battle. When the controller passed is the player's, the
    /// battle is lost. When it is an enemy's and the player ship is not dead, the battle is won,
    /// and the reward or end screen follows.
    /// </summary>
    private void BattleEndCallback(ShipController shipController,EnemyType enemyType)
    {
        // The local copy keeps the reference even if a called method sets the field to null, so
        // the final unload check still works after ProcessOver.
        WantedProcess wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
        if (shipController is PlayerShipController)
        {
            // battleFail is raised with the enemy's ship data even when no run is active.
            EventCenter.Instance().EventTrigger(EventName.battleFail, ((EnemyShipData)BattleManager.Instance().enemyShip.shipData).dataShip);

            if (wantedProcess != null)
            {
                wantedProcess.currentWanted.battleOver = WantedProcessStatus.Lose;
                // A lost battle ends the whole run: the wanted is marked Lose and ProcessOver
                // saves and shows the end screen.
                ProcessOver(WantedProcessStatus.Lose);
            }
        }
        else if (shipController is EnemyShipController enemyShipController &&  !Singleton<BattleManager>.Instance().playerShip.isDead)
        {
            EventCenter.Instance().EventTrigger(EventName.battleEnd);
            EventCenter.Instance().EventTrigger(EventName.battleVictory, ((EnemyShipData)enemyShipController.shipData).dataShip);

            // The defeated enemy's model is removed from the resource cache after the victory
            // events are raised.
            string path = FilePath.shipMod + ((EnemyShipData)enemyShipController.shipData).dataShip.ModPath;
            ResourcesManager.Instance().RemoveResFromCache(path);
            if (wantedProcess != null)
            {
                DataReward data = DataRewardManager.Instance().GetDataByPhase(wantedProcess.wantedPhases.GetCurrentPhase());
                // The phase background is reloaded, because the battle replaced the scene.
                Singleton<BackgroundManager>.Instance().LoadBackground(data.BackgroundPath);
                wantedProcess.currentWanted.battleOver = WantedProcessStatus.Win;
                Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).SetCurrentPhaseDefeat();
                // Beating the last enemy of the last phase marks the whole run as won. That leads
                // to ProcessOver instead of the reward panel below.
                if (wantedProcess.wantedPhases.IsCurrentEndOfAllPhases())
                {
                    wantedProcess.processStatus = WantedProcessStatus.Win;
                }

                // After a win at big phase 0, small phase 2, the pilots list of the current save
                // ship data is cleared and permanent data is saved.
                if (wantedProcess.wantedPhases.currentBigPhase == 0 && wantedProcess.wantedPhases.currentSmallPhase == 2)
                {
                    Singleton<SaveManager>.Instance().GetCurrentSaveShipData().pilots.Clear();
                    Singleton<SaveManager>.Instance().SavePermanentData();
                }

                if (wantedProcess.processStatus == WantedProcessStatus.Win)
                {
                    ProcessOver(WantedProcessStatus.Win);
                }
                else
                {
                    // Before a reward, the win state is saved first. A reload then reaches Load's
                    // reward branch, because battleOver is Win and bountyOver is not yet set.
                    Singleton<SaveManager>.Instance().Save();
                    Singleton<UIManager>.Instance().ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);
                    WantedManager.Instance().ShowRewardPanel(enemyType);
                }
            }
        }
 

        // Runs after both wins and losses. Unused assets are unloaded only when the current
        // position is at the end of a small phase group.
        if (wantedProcess != null && wantedProcess.wantedPhases.IscurrentEndOfSmallPhases())
        {
            Resources.UnloadUnusedAssets();
        }
       
    }

    /// <summary>
    /// Builds the bounty list from currentWanted in a fixed order: star coins, extra coin items,
    /// repair, move, ship unit, each treasure, one treasure choice, one unit choice, expansion,
    /// extra days, event items, then one talent choice per list. For example, 30 star coins plus
    /// repaire with advance_halfrepair set gives [ItemCoin(30), ItemRestoreHalf]. The optional
    /// callback runs after the panel has shown.
    /// </summary>
    public void ShowRewardPanel(EnemyType enemyType ,System.Action callback = null,bool showCheck = true)
    {
        // Brings back the refit ship destroyed when the battle loaded.
        ShipRefitController.CreateShipRefit();

        List<Item> items = new List<Item>();
        Wanted wanted = wantedProcess.currentWanted;

        if(wanted.rewardStarCoin > 0){
            
            items.Add(new ItemCoin(wanted.rewardStarCoin,ItemType.StarCoin));
            
        }

        if (wanted.extraCoinItem.Count > 0)
        {
            foreach (int itemID in wanted.extraCoinItem)
            {
                items.Add(new ItemExtraCoin(itemID,ItemType.ExtraCoin));
            }
        }
       
        if (wanted.repaire)
        {   
            // The half-repair advance swaps the full restore for a half restore. A wanted never
            // yields both.
            if (!Singleton<WantedManager>.Instance().wantedProcess.processAdvance.advance_halfrepair)
            {
                items.Add(new ItemRestore(ItemType.Restore));
            }
            else
            {
                items.Add(new ItemRestoreHalf(ItemType.RestoreHalf));
            }
        }
        
        if(wanted.move > 0)
        {   
            
            items.Add(new ItemMove(wanted.move,ItemType.Move));
            
        }
        
        if (wanted.unitData != null)
        {
            items.Add(new ItemUnit(wanted.unitData,ItemType.ShipUnit));
        }

        if (wanted.treasureIDs.Count > 0)
        {
            foreach (int id in wanted.treasureIDs)
            {
                items.Add(new ItemTreasure(id,ItemType.Treasure));
            }
        }

        // All treasure choice IDs go into a single choice item, while treasureIDs yield one item
        // each.
        if (wanted.treasureChoiceIDs.Count > 0)
        {
            items.Add(new TreasureChoice(wanted.treasureChoiceIDs,ItemType.TreasureChoice));
        }
        
        if(wanted.unitChoiceIDs.Count >0){
            
            items.Add(new ItemChoice(wanted.unitChoiceIDs,ItemType.Choice));
            
        }

        if (wanted.expansion)
        {
            items.Add(new ItemExpansion(ItemType.Expansion));
        }

        if (wanted.extraDays > 0)
        {
            items.Add(new ItemExtraDays(wanted.extraDays,ItemType.ExtraDays));
        }
        
        if (wanted.extraEventItem.Count > 0)
        {
            foreach (int itemID in wanted.extraEventItem)
            {
                items.Add(new ItemEvent(itemID,ItemType.Event));
            }
        }
        
        //add talent
        if (wanted.talentChoices.Count > 0)
        {
            // Each inner list becomes its own talent choice, so two lists give two separate picks.
            foreach (List<int> list in wanted.talentChoices)
            {
                items.Add(new TalentChoice(list,ItemType.TalentChoice));
            }
        }

       Singleton<UIManager>.Instance().ShowPanelCallbackBeforeAndAftarShow<BountyPanel>(FilePath.bountyPanel,
           UI_Layer.Middle, (panel) =>
           {
               // showCheck goes only to InitBeforeShow. Load passes false when rebuilding a reward
               // after a reload, and BattleEndCallback uses the default true.
               panel.InitBeforeShow(items, showCheck);
           }, (panel) =>
           {
               panel.InitAfterShow(items);
               if (callback != null)
               {
                   callback();
               }
           });
    }
    
    /// <summary>
    /// Starts a boss fight from the history view. It follows EnterTheBattle, but leaves enemyPool
    /// and the statistics untouched, uses EnemyShipBossFightData and battle event 0, and ends in
    /// HistoryBattleEndCallback.
    /// </summary>
    public void EnterHistoryBattle(DataEnemyShip dataEnemyShip)
    {
        PreEnterTheBattle();
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                ShipRefitController.DestroyShipRefit();
                Singleton<BattleManager>.Instance().InitBattleGrid(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, new EnemyShipBossFightData(dataEnemyShip.ID), 0, () =>
                {
                    Singleton<UIManager>.Instance().ShowAllPanel(this);
                }, HistoryBattleEndCallback);

                Singleton<UIManager>.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
                {
                    panel.SetReButton(true);
                });
            }, 1, 0.5f, 0.2f);
        });
    }

    /// <summary>
    /// 战斗结束后的回调
    /// </summary>
    /// <param name="shipController"></param>
    /// <param name="enemyType"></param>
    private void HistoryBattleEndCallback(ShipController shipController,EnemyType enemyType)
    {
        // Reports the result of a history boss fight through HistoryBossFightProcess.EndResult
        // instead of ending a run. A loss is reported only while wantedProcess is set; a win is
        // reported either way.
        WantedProcess wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
        if (shipController is PlayerShipController)
        {
            EventCenter.Instance().EventTrigger(EventName.battleFail, ((EnemyShipData)BattleManager.Instance().enemyShip.shipData).dataShip);

            if (wantedProcess != null)
            {
                HistoryBossFightProcess.EndResult(WantedProcessStatus.Lose);
            }
        }
        else if (shipController is EnemyShipController enemyShipController &&  !Singleton<BattleManager>.Instance().playerShip.isDead)
        {
            EventCenter.Instance().EventTrigger(EventName.battleEnd);
            EventCenter.Instance().EventTrigger(EventName.battleVictory, ((EnemyShipData)enemyShipController.shipData).dataShip);
            // A history win restores the history background, refit ship and inventory itself,
            // because no reward panel follows.
            Singleton<BackgroundManager>.Instance().LoadBackgounrdCommon(FilePath.historyground + "HistoryBackground");
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);

            // 重新生成船
            ShipRefitController.CreateShipRefit();

            //道具栏
            Singleton<UIManager>.Instance()
                .ShowPanel<InventoryPanel>(FilePath.inventoryPanel, UI_Layer.Top);

            Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).SetReButton(false);
            HistoryBossFightProcess.EndResult(WantedProcessStatus.Win);
        }
    }
    /// <summary>
    /// 显示主页角色选择界面
    /// </summary>
    public void ShowLauncherPanel(EnemyType enemyType = EnemyType.Nomal)
    {
        // Leaves the run for the launcher. If the load panel is already on screen, the teardown
        // runs at once; otherwise a load panel is shown first, and the teardown runs in its
        // callback.
        Singleton<TutorialManager>.Instance().SignOut();
        if (Singleton<UIManager>.Instance().GetPanel<LoadPanel>(FilePath.loadPanel).gameObject.activeInHierarchy)
        {
            // Called with no arguments, C# picks the private parameterless overload over this one
            // with its optional parameter, so this does not recurse.
            ShowLauncherPanel();
            return;
        }
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                ShowLauncherPanel();
            }, 0.4f, 0.3f, 0.2f);
        });
    }

    /// <summary>
    /// Ends any battle still running, clears all panels and the background, and drops the run.
    /// Because it sets wantedProcess to null only when set, it can run after ProcessOverOver has
    /// already cleared it.
    /// </summary>
    private void ShowLauncherPanel()
    {
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
        {
            Singleton<BattleManager>.Instance().BattleEnd();
        }
        Singleton<UIManager>.Instance().ClearAllPanel();
        Singleton<TutorialManager>.Instance().SignOut();
        Singleton<BackgroundManager>.Instance().HideBackground();
        if (wantedProcess != null)
        {
            wantedProcess.ClearListener();
            wantedProcess = null;
        }
        
        // The unload runs before ShipDatasManager is cleared and the launcher opens.
        Resources.UnloadUnusedAssets();
        Singleton<ShipDatasManager>.Instance().Clear();
        Singleton<UIManager>.Instance().ShowPanel<LauncherPanel>(FilePath.launcherPanel, UI_Layer.Bottom);
    }

    /// <summary>
    /// Leaves the run for ship selection, with the same load-panel check as ShowLauncherPanel.
    /// Unlike the launcher path, neither branch unloads assets or clears ShipDatasManager;
    /// ProcessOverOver clears ship data before calling it.
    /// </summary>
    public void ShowSelectShipPanel(EnemyType enemyType = EnemyType.Nomal)
    {
        Singleton<TutorialManager>.Instance().SignOut();
        if (Singleton<UIManager>.Instance().GetPanel<LoadPanel>(FilePath.loadPanel).gameObject.activeInHierarchy)
        {
            ShowShipSelectPanel();
            return;
        }
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            loadPanel.Init(() =>
            {
                // This inline teardown repeats ShowShipSelectPanel without its tutorial SignOut,
                // which already ran at the top of the method.
                if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
                {
                    Singleton<BattleManager>.Instance().BattleEnd();
                }   
                Singleton<UIManager>.Instance().ClearAllPanel();
                Singleton<BackgroundManager>.Instance().HideBackground();
                if (wantedProcess != null)
                {
                    wantedProcess.ClearListener();
                    wantedProcess = null;
                }
                Singleton<UIManager>.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom);
            }, 0.4f, 0.3f, 0.2f);
        });
    }
    
    private void ShowShipSelectPanel()
    {
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
        {
            Singleton<BattleManager>.Instance().BattleEnd();
        }   
        Singleton<UIManager>.Instance().ClearAllPanel();
        Singleton<TutorialManager>.Instance().SignOut();
        Singleton<BackgroundManager>.Instance().HideBackground();
        if (wantedProcess != null)
        {
            wantedProcess.ClearListener();
            wantedProcess = null;
        }
        Singleton<UIManager>.Instance().ShowPanel<ShipSelectPanel>(FilePath.shipSelectPanel, UI_Layer.Bottom);
    }

    /// <summary>
    /// Rolls the wanted for the current phase: enemy data from the current enemy ID, an optional
    /// battle event, a weighted reward, then an event group for that reward. The result replaces
    /// currentWanted and raises wantedFirstInit. Its callers save afterwards.
    /// </summary>
    public Wanted SetWanted()
    {
        int phase = wantedProcess.wantedPhases.GetCurrentPhase();
        DataEnemyShip dataEnemyShip =
            DataEnemyShipManager.Instance().GetDataByID(wantedProcess.wantedPhases.GetCurrentEnemyID());

        int battleEventID = 0;
        // battleEventIDs is keyed by the enemy ID as a string, so enemy 12 looks up "12". With no
        // entry, the battle event stays 0.
        if (wantedProcess.battleEventIDs.ContainsKey(wantedProcess.wantedPhases.GetCurrentEnemyID().ToString()))
        {
            battleEventID = wantedProcess.battleEventIDs[wantedProcess.wantedPhases.GetCurrentEnemyID().ToString()];
        }

        DataReward dataReward = RandomRewards(phase);
        // The event group is drawn for the reward's event-group phase, not for the wanted phase
        // itself.
        EventGroup eventGroup = RandomEvents(dataReward.EeventGroupPhase);
        
        int rewardStarCoin = dataReward.StarCoin;
        wantedProcess.currentWanted =  new Wanted(dataEnemyShip, dataReward, phase, eventGroup, rewardStarCoin, battleEventID);
        EventCenter.Instance().EventTrigger(EventName.wantedFirstInit);
        return wantedProcess.currentWanted;
    }

    /// <summary>
    /// Weighted draw over every reward row of the phase, each row weighted by its Weight field.
    /// ToDictionary throws if the same row object appears twice in the list.
    /// </summary>
    private DataReward RandomRewards(int phase)
    {
        // 计算权值
        DataReward result = Utils.UtilsClass.CaculateWeight<DataReward>(
            DataRewardManager.Instance().GetDataListByPhase(phase).ToDictionary(data => data, data => data.Weight)
            );
        
        return result;
    }

    public EventGroup RandomEvents(int phaseNum)
    {
        // Copies the phase's event groups into a local list. An empty list returns a default
        // EventGroup with no days or events set here.
        List<DataEventGroup> datasAll = new List<DataEventGroup>();
        foreach (DataEventGroup data in DataEventGroupManager.Instance().GetDataListByPhase(phaseNum))
        {
            datasAll.Add(data);
        }
        EventGroup result = new EventGroup();
        if (datasAll.Count == 0)
        {
            return result;
        }
        
        // Weighted draw of one event group by Weight. Its Days becomes the group's days, and its
        // EventDays drive the per-day event picks.
        DataEventGroup dataEventGroup = Utils.UtilsClass.CaculateWeight<DataEventGroup>(
            datasAll.ToDictionary(data => data, data => data.Weight)
        );
        datasAll.Remove(dataEventGroup);
        //按照days检索，每个days中选定一个
        result.days = dataEventGroup.Days;

        // Until the third battle tutorial is finished, the tutorial variant filters the event
        // candidates further.
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_03))
        {
            RandomDataEncounterEventToturial(dataEventGroup,result);
        }
        else
        {
            RandomDataEncounterEvent(dataEventGroup,result);
        }
        
        return result;
    }

    /// <summary>
    /// For each entry in EventDays, picks one encounter from eventPool whose Days matches that
    /// entry, that is InGame, not in the group's BanList, and not already in result.events. Each
    /// candidate weighs 100 + WeightOffset, so an offset of -20 gives 80. When no candidate is
    /// left, an error is logged and that entry adds no event, so result.events can be shorter than
    /// EventDays.
    /// </summary>
    private void RandomDataEncounterEvent(DataEventGroup dataEventGroup,EventGroup result)
    {
        for (int i = 0; i < dataEventGroup.EventDays.Length; i++)
        {
            Dictionary<DataEncounterEvents, int> dataEncountEvents =
                new Dictionary<DataEncounterEvents, int>();
            foreach (int id in wantedProcess.eventPool)
            {
                DataEncounterEvents dataEncountEvent =
                    DataEncounterEventsManager.Instance().GetDataByID(id);
                // The ContainsKey test keeps Dictionary.Add from throwing when eventPool lists an
                // ID more than once.
                if (dataEventGroup.EventDays[i] == dataEncountEvent.Days && dataEncountEvent.InGame &&
                    !dataEventGroup.BanList.ToList().Contains(dataEncountEvent.ID) &&
                    !dataEncountEvents.ContainsKey(dataEncountEvent))
                {
                    bool cantAdd = false;
                    // Picks made for earlier entries are in result.events, so this scan stops the
                    // same ID from being picked twice in one group.
                    foreach (EventGroupItem eventGroupItem in result.events)
                    {
                        if (eventGroupItem.id == id)
                        {
                            cantAdd = true;
                            break;
                        }
                    }

                    if (!cantAdd)
                    {
                        dataEncountEvents.Add(dataEncountEvent, 100 + dataEncountEvent.WeightOffset);
                    }
                }
            }

            if (dataEncountEvents.Count > 0)
            {
                // 使用通用算法计算事件列表
                DataEncounterEvents output = UtilsClass.CaculateWeight<DataEncounterEvents>(dataEncountEvents);
                
                // The stored item takes the encounter's EventGroup and Days, with false and 0 for
                // its last two arguments.
                result.events.Add(new EventGroupItem(output.EventGroup,output.Days,false,0));
            }
            else
            {
                Debug.LogError("run out of event pool , lv:"+ dataEventGroup.EventDays[i]);
            }
        }
    }
    
    /// <summary>
    /// Same per-day weighted pick as RandomDataEncounterEvent, except that encounters whose Tags
    /// contain 9 or 6 are excluded.
    /// </summary>
    private void RandomDataEncounterEventToturial(DataEventGroup dataEventGroup,EventGroup result)
    {
        for (int i = 0; i < dataEventGroup.EventDays.Length; i++)
        {
            Dictionary<DataEncounterEvents, int> dataEncountEvents =
                new Dictionary<DataEncounterEvents, int>();
            foreach (int id in wantedProcess.eventPool)
            {
                DataEncounterEvents dataEncountEvent =
                    DataEncounterEventsManager.Instance().GetDataByID(id);
                if (dataEventGroup.EventDays[i] == dataEncountEvent.Days && dataEncountEvent.InGame &&
                    !dataEventGroup.BanList.ToList().Contains(dataEncountEvent.ID) &&
                    !dataEncountEvents.ContainsKey(dataEncountEvent)&& (!dataEncountEvent.Tags.Contains(9)) && (!dataEncountEvent.Tags.Contains(6)))
                {
                    bool cantAdd = false;
                    foreach (EventGroupItem eventGroupItem in result.events)
                    {
                        if (eventGroupItem.id == id)
                        {
                            cantAdd = true;
                            break;
                        }
                    }

                    if (!cantAdd)
                    {
                        dataEncountEvents.Add(dataEncountEvent, 100 + dataEncountEvent.WeightOffset);
                    }
                }
            }

            if (dataEncountEvents.Count > 0)
            {
                // 使用通用算法计算事件列表
                DataEncounterEvents output = UtilsClass.CaculateWeight<DataEncounterEvents>(dataEncountEvents);
                
                result.events.Add(new EventGroupItem(output.EventGroup,output.Days,false,0));
            }
            else
            {
                Debug.LogError("run out of event pool , lv:"+ dataEventGroup.EventDays[i]);
            }
        }
    }

    /// <summary>
    /// Ends the run with the given status. With no process, it goes straight to ProcessOverOver.
    /// Otherwise it sets the status, optionally calls EndSave, and shows the end panel with the
    /// experience total; ProcessOverOver runs when that panel calls back.
    /// </summary>
    public void ProcessOver(WantedProcessStatus processStatus, bool save = true)
    {
        if (wantedProcess == null)
        {
            ProcessOverOver();
            return;
        }
        wantedProcess.processStatus = processStatus;
        if (save)
        {
            Singleton<SaveManager>.Instance().EndSave();
        }

        // Total = extraExp + bossKill * exp_boss + eliteKill * exp_elit + normalKill * exp_normal,
        // plus exp_win only on a win. For example, 1 boss, 2 elites and 5 normals on a win add
        // exp_boss + 2 * exp_elit + 5 * exp_normal + exp_win to extraExp.
        int totalExp = wantedProcess.processStatistics.extraExp
                       + wantedProcess.processStatistics.bossKill * Define.exp_boss
                       + wantedProcess.processStatistics.eliteKill * Define.exp_elit
                       + wantedProcess.processStatistics.normalKill * Define.exp_normal
                       + (processStatus == WantedProcessStatus.Win ? Define.exp_win : 0);

        Singleton<UIManager>.Instance().ShowPanel<ProcessOverPanel>(FilePath.processOverPanel, UI_Layer.System,
            (panel) =>
            {
                panel.Init(
                    totalExp,
                    ProcessOverOver
                );
            });
    }

    /// <summary>
    /// Final clean-up after the end panel. It syncs deleteVer to Define.deleteVer, saves history
    /// and backups when saveToHistory is set, drops the run and ship data, then opens ship select
    /// after a loss or the launcher otherwise. On every path it ends with DeleteProcess and
    /// SavePermanentData.
    /// </summary>
    public void ProcessOverOver()
    {
        // System data is written only when the stored deleteVer differs from Define.deleteVer.
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer != Define.deleteVer)
        {
            Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer = Define.deleteVer;
            Singleton<SaveManager>.Instance().SaveSystemData();
        }
        if (wantedProcess != null)
        {
            if (wantedProcess.saveToHistory)
            {
                Singleton<SaveManager>.Instance().SaveToHistory();
                Singleton<SaveManager>.Instance().SaveToBackUp();
                Singleton<SaveManager>.Instance().SaveToBackUpToLocal();
                // The status is read before the field is set to null, because it picks the next
                // screen.
                WantedProcessStatus processStatus = wantedProcess.processStatus;
                wantedProcess.ClearListener();
                wantedProcess = null;
                Singleton<ShipDatasManager>.Instance().Clear();
                if (processStatus == WantedProcessStatus.Win)
                {
                    ShowLauncherPanel();
                }
                else
                {
                    ShowSelectShipPanel();
                }

            }
            else
            {
                wantedProcess.ClearListener();
                wantedProcess = null;
                Singleton<ShipDatasManager>.Instance().Clear();
                ShowLauncherPanel();
            }
        }
        else
        {
            // Reached when ProcessOver ran without a process. It logs and returns to the launcher,
            // and still deletes the process save below.
            DebugLog.LogError("Over no wantedprocess");
            ShowLauncherPanel();
        }
        // These run right after the screen change is requested, so a load panel may still be
        // fading when the process save is deleted.
        Singleton<SaveManager>.Instance().DeleteProcess();
        Singleton<SaveManager>.Instance().SavePermanentData();
    }
    /// <summary>
    /// Variant of ProcessOverOver for leaving to the history view. With saveToHistory set, it tears
    /// down panels, tutorial and background itself, opens no screen, and returns the history file
    /// name. In every other case it returns null after opening the launcher.
    /// </summary>
    public string ProcessOverOverToHistory()
    {
        if (Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer != Define.deleteVer)
        {
            Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().deleteVer = Define.deleteVer;
            Singleton<SaveManager>.Instance().SaveSystemData();
        }

        string fileName = null;
        if (wantedProcess != null)
        {
            if (wantedProcess.saveToHistory)
            {
                
                // SaveToHistory returns the name of the history file it wrote, which becomes this
                // method's result.
                fileName = Singleton<SaveManager>.Instance().SaveToHistory();
                Singleton<SaveManager>.Instance().SaveToBackUp();
                Singleton<SaveManager>.Instance().SaveToBackUpToLocal();
                Singleton<ShipDatasManager>.Instance().Clear();
                Singleton<UIManager>.Instance().ClearAllPanel();
                Singleton<TutorialManager>.Instance().SignOut();
                Singleton<BackgroundManager>.Instance().HideBackground();
                wantedProcess.ClearListener();
                wantedProcess = null;
            }
            else
            {
                wantedProcess.ClearListener();
                wantedProcess = null;
                Singleton<ShipDatasManager>.Instance().Clear();
                ShowLauncherPanel();
            }
        }
        else
        {
            DebugLog.LogError("Over no wantedprocess");
            ShowLauncherPanel();
        }
        Singleton<SaveManager>.Instance().DeleteProcess();
        Singleton<SaveManager>.Instance().SavePermanentData();
        return fileName;
    } 
    
    /// <summary>
    /// Wraps each unit as an ItemUnit and opens a fresh ChoicePanel allowing one pick. ShowChioces
    /// below is the same with a caller-given number of picks.
    /// </summary>
    public void ShowChioce(List<UnitData> datas, System.Action<Item> clickCallback, System.Action<bool> endCallback)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemUnit> itemUnits = new List<ItemUnit>();
            foreach (UnitData data in datas)
            {
                itemUnits.Add(new ItemUnit(data,ItemType.ShipUnit));

            }
            panel.Init(itemUnits,1,clickCallback,endCallback);            
        },null);
    }
    
    public void ShowChioces(List<UnitData> datas, int num, System.Action<Item> clickCallback, System.Action<bool> endCallback)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemUnit> itemUnits = new List<ItemUnit>();
            foreach (UnitData data in datas)
            {
                itemUnits.Add(new ItemUnit(data,ItemType.ShipUnit));

            }
            panel.Init(itemUnits,num,clickCallback,endCallback);            
        },null);
    }
    
    public void ShowChiocesAndSave(ChoiceProcess choiceProcess, System.Action<Item> clickCallback = null, System.Action<bool> endCallback = null)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            // The removal is added to the caller's delegate, so it runs after any caller handler.
            // With a null endCallback, += yields a delegate holding only the removal, so the
            // pending choice still leaves eventProcess.choiceProcessList when the panel ends.
            endCallback += (chose) =>
            {
                eventProcess.choiceProcessList.Remove(choiceProcess);
            };
            // The panel builds its items from the saved ChoiceProcess itself, so the same entry
            // can be re-shown unchanged after a reload.
            panel.InitUnitChoiceSave(choiceProcess,clickCallback,endCallback);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        },null);
    }
    
    /// <summary>
    /// Wraps each treasure as an ItemTreasure for a single pick and hides any open item tooltip.
    /// ShowTreasureChioces below allows num picks instead.
    /// </summary>
    public void ShowTreasureChioce(List<Tool.Database.DataTreasure> dataTreasures, System.Action<Item> clickCallback, System.Action<bool> endCallback)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemTreasure> itemUnits = new List<ItemTreasure>();
            foreach (Tool.Database.DataTreasure data in dataTreasures)
            {
                itemUnits.Add(new ItemTreasure(data,ItemType.Treasure));

            }
            panel.Init(itemUnits,1,clickCallback,endCallback);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        },null);
    }
    
    public void ShowTreasureChioces(List<Tool.Database.DataTreasure> dataTreasures, int num, System.Action<Item> clickCallback, System.Action<bool> endCallback)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemTreasure> itemUnits = new List<ItemTreasure>();
            foreach (Tool.Database.DataTreasure data in dataTreasures)
            {
                itemUnits.Add(new ItemTreasure(data,ItemType.Treasure));

            }
            panel.Init(itemUnits,num,clickCallback,endCallback);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        },null);
    }
    
    public void ShowTreasureChiocesAndSave(ChoiceProcess choiceProcess, System.Action<Item> clickCallback = null, System.Action<bool> endCallback = null)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            // As in the unit version, the removal is added to the end callback, so the pending
            // treasure choice leaves the list when the panel ends, even with a null caller
            // callback.
            endCallback += (chose) =>
            {
                eventProcess.choiceProcessList.Remove(choiceProcess);
            };
            panel.InitTreasureChoiceSave(choiceProcess,clickCallback,endCallback);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        },null);
    }
    
    /// <summary>
    /// Each talent is wrapped as an ItemTalent tagged ItemType.Treasure and offered as a single
    /// pick. Any open item tooltip is hidden once the panel is set up.
    /// </summary>
    public void ShowTalentChioce(List<Tool.Database.DataTalent> dataTalents, System.Action<Item> clickCallback = null, System.Action<bool> endCallback = null)
    {
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
        {
            List<ItemTalent> itemUnits = new List<ItemTalent>();
            foreach (Tool.Database.DataTalent data in dataTalents)
            {
                itemUnits.Add(new ItemTalent(data, ItemType.Treasure));
            }
            panel.Init(itemUnits,1,clickCallback,endCallback);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        },null);
    }
}
