/*
 * Shows the rewards of the current wanted run as a grid of cells and lets the player claim them
 * one at a time. CreateRewards builds one cell per Item and picks the cell component and a claim
 * action by ItemType. Each action applies the reward, clears the matching field of the current
 * Wanted, and removes the cell. When a claim removes the last cell, the panel hides and ClosePanel
 * marks the bounty over and opens the vacation event panel. The intended order is InitBeforeShow,
 * then Show, then InitAfterShow. The cancel button, after confirmation, drops every non-event
 * reward.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using Tool.Database;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class BountyPanel:BasePanel
{
    /// <summary>
    /// The list last handed in; CreateRewards reads it to decide which cells to build.
    /// </summary>
    List<Item> items;
    
    /// <summary>
    /// Cells currently on screen. Claim and escape paths remove entries, and the count decides
    /// whether the panel closes and whether the overflow notice shows.
    /// </summary>
    public List<BountyBaseCell> bountyCells = new List<BountyBaseCell>();

    private Button cancelButton;
    /// <summary>
    /// Turned on by CheckMax while more than five cells are listed.
    /// </summary>
    public GameObject maxOverNotice;

    /// <summary>
    /// True once Init has built cells since the last InitBeforeShow. Show only closes an empty
    /// panel when this is set.
    /// </summary>
    private bool init = false;

    /// <summary>
    /// 进入画面前由panels使用, 初始化
    /// </summary>
    /// <param name="items"></param>
    public void InitBeforeShow(List<Item> items,bool showCheck = true)
    {
        this.items = items;
        // Clearing init lets the following Show pass without its empty check, because the cells
        // are not built until InitAfterShow.
        init = false;
        this.showCheck = showCheck;
    }

    /// <summary>
    /// 进入画面后由panels使用,检查与真正初始化
    /// </summary>
    /// <param name="items"></param>
    public void InitAfterShow(List<Item> items)
    {
        // With showCheck on, a null or empty list closes the panel at once and skips Init, so init
        // stays false. With it off, an empty list still reaches Init, which builds no cells.
        if (showCheck)
        {
            //是否需要拦截掉
            if (items == null || items.Count == 0)
            {
                HideImmediately();
                ClosePanel();
                return;
            }
        }
        Init(items);
        // Registration with the controller manager comes after Init so that the new cells already
        // exist when auto-selection is checked.
        Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
        Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
    }

    public void Init(List<Item> items)
    {
        init = true;
        this.items = items;
        
        //销毁掉之前的bountyCells
        foreach (var bountyCell in bountyCells)
        {
            // A destroyed Unity object compares equal to null, so entries that were already
            // destroyed are skipped instead of being destroyed twice.
            if (bountyCell != null)
            {
                Destroy(bountyCell.gameObject);
            }
        }
        //移除所有bountyCells
        bountyCells.Clear();

        CreateRewards();

        // The notice is refreshed from the rebuilt count.
        CheckMax();

        // startBounty fires only after the cells exist, followed by the "Loot" sound.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.startBounty);

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Loot");
    }

    void CheckMax()
    {
        // For example, six cells turn the notice on and five turn it off.
        if (bountyCells.Count > 5)
        {
            maxOverNotice.gameObject.SetActive(true);
        }
        else
        {
            maxOverNotice.gameObject.SetActive(false);
        }
    }

    private bool showCheck = true;

    protected override void Awake()
    {
        base.Awake();
        
        // Update toggles this button's interactable state every frame.
        cancelButton = GetController<Button>("CancelButton");
        
        // The listener is added here and removed in OnDestroy, so a destroyed panel is no longer
        // called on changedResolution.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, Reset);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, Reset);
    }

    void Reset()
    {
        //重设softMask遮罩
        var softMaskAble = GetComponentInChildren<Coffee.UISoftMask.SoftMaskable>();
        if (softMaskAble != null)
        {
            // Switching the component off and on resets the soft mask. Only the first SoftMaskable
            // found among the children is touched.
            softMaskAble.enabled = false;
            softMaskAble.enabled = true;
        }
    }
    
    public override void Show()
    {
        if (init)
        {
            // Once Init has run, a Show with no cells left closes the panel (ClosePanel also marks
            // the bounty over) instead of showing an empty grid.
            if (bountyCells.Count == 0)
            {
                HideImmediately();
                ClosePanel();
                return;
            }
        }
        
        base.Show();
        
        Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
        Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
    }

    public void CreateRewards()
    {
        // currentWanted is read once. Every claim action below captures this same object, so each
        // one clears fields of the Wanted that was current when the cells were built.
        Wanted currentWanted = Singleton<WantedManager>.Instance().wantedProcess.currentWanted;
        for (int i = 0; i < items.Count; i++)
        {
            GameObject cell = null;
            // Each case loads a prefab, adds the matching cell component, and hands Init a claim
            // action. ShipUnit loads the unit cell prefab; every other listed type loads the
            // common bounty cell.
            switch(items[i].itemType)
            {
                case ItemType.StarCoin:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);

                    var bountyCoinCell = cell.AddComponent<BountyCoinCell>();
                    
                    bountyCoinCell.Init(items[i], RewardTag.StarCoin, () =>
                    {
                        // The coin amount is added, then rewardStarCoin is zeroed so the Wanted no
                        // longer holds this reward. The cell is then removed with its hide
                        // animation.
                        Singleton<WantedManager>.Instance().wantedProcess.
                            AddCoin((bountyCoinCell.item as ItemCoin).num);
                        currentWanted.rewardStarCoin = 0; //结算完成星币清空
                        BountySignOut(cell, bountyCoinCell);
                    });
                    
                    bountyCells.Add(bountyCoinCell);
                    break;
                }
                case ItemType.ExtraCoin:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);
                    var bountyExtraCoinCell = cell.AddComponent<BountyCoinCell>();
                    
                    bountyExtraCoinCell.Init(items[i], RewardTag.StarCoin, () =>
                    {
                        
                        // The entry in extraCoinItem is removed by its amount, not by its
                        // position.
                        var val = (bountyExtraCoinCell.item as ItemCoin).num;
                        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(val);
                        currentWanted.extraCoinItem.Remove(val);//结算完成星币清空
                        BountySignOut(cell, bountyExtraCoinCell);
                    });
                    
                    bountyCells.Add(bountyExtraCoinCell);
                    break;
                }
                case ItemType.Move:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);

                    var bountyMoveCell = cell.AddComponent<BountyMoveCell>();
                    
                    bountyMoveCell.Init(items[i], RewardTag.Move, () =>
                    {
                        // The item's move value is passed to SetMove_Normal, and
                        // currentWanted.move is zeroed.
                        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.
                            SetMove_Normal((bountyMoveCell.item as ItemMove).move);
                        currentWanted.move = 0;
                        BountySignOut(cell, bountyMoveCell);
                    });
                    
                    bountyCells.Add(bountyMoveCell);
                    break;
                }
                case ItemType.ShipUnit:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyUnitCell);

                    var bountyUnitCell = cell.AddComponent<BountyUnitCell>();
                    
                    bountyUnitCell.Init(items[i], RewardTag.Unit, () =>
                    {
                        // The unit item goes to the ItemManager, and unitData is set to null so it
                        // is not offered again.
                        Singleton<ItemManager>.Instance().AddItem(bountyUnitCell.item as ItemUnit);
                        currentWanted.unitData = null;
                        BountySignOut(cell, bountyUnitCell);
                    });
                    
                    bountyCells.Add(bountyUnitCell);
                    break;
                }
                case ItemType.Choice:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);

                    var bountyChoiceCell = cell.AddComponent<BountyChoiceCell>();
                    
                    bountyChoiceCell.Init(items[i], RewardTag.UnitChoice, () =>
                    {
                        // Opening the choice does not remove the cell. ShowChioce receives a
                        // per-pick action and a closing action that gets a chosen flag.
                        Singleton<WantedManager>.Instance().ShowChioce((bountyChoiceCell.item as ItemChoice).datas
                            , (item)=>
                            {
                                // Each picked unit's LV1 data enters the ship unit pool and leaves
                                // unitChoiceIDs, so the loop below does not pool it a second time.
                                Singleton<WantedManager>.Instance().wantedProcess.AddShipUnitPool((item as ItemUnit).unitData.GetDataLV1());
                                currentWanted.unitChoiceIDs.Remove((item as ItemUnit).unitData);
                            }
                            , (chosen) =>
                            {
                                //整合为一项, 无论如何都从panel移除, 逃跑予以复原, 选择继续丢入shipOutPool
                                if (chosen)
                                {
                                    // When chosen is true, every unpicked unit left in the list
                                    // also goes to the pool as LV1 data. The list is then cleared
                                    // and the cell removed without the hide animation. When chosen
                                    // is false, the cell and the list stay as they are.
                                    foreach (var data in currentWanted.unitChoiceIDs)
                                    {
                                        Singleton<WantedManager>.Instance().wantedProcess.AddShipUnitPool(data.GetDataLV1());
                                    }
                                    currentWanted.unitChoiceIDs.Clear();
                                    BountySignOutNoAni(cell, bountyChoiceCell);
                                }
                            });
                    });
                    
                    bountyCells.Add(bountyChoiceCell);
                    break;
                }
                case ItemType.Treasure:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);
                    
                    var bountyTreasureCell = cell.AddComponent<BountyTreasureCell>();
                    
                    bountyTreasureCell.Init(items[i], RewardTag.Treasure, () =>
                    {
                        Singleton<ItemManager>.Instance().AddTreasure(bountyTreasureCell.item as ItemTreasure);
                        BountySignOut(cell, bountyTreasureCell);
                    });
                    
                    bountyCells.Add(bountyTreasureCell);
                    break;
                }
                case ItemType.TreasureChoice:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);

                    var bountyTreasureChoiceCell = cell.AddComponent<BountyTreasureChoiceCell>();
                    
                    bountyTreasureChoiceCell.Init(items[i], RewardTag.TreasureChoice, () =>
                    {
                        // Works like the unit choice, but with treasure IDs and the treasure pool.
                        Singleton<WantedManager>.Instance().ShowTreasureChioce((bountyTreasureChoiceCell.item as TreasureChoice).datas
                            , (item) =>
                            {
                                Singleton<WantedManager>.Instance().wantedProcess.AddTreasurePool((item as ItemTreasure).treasureID);
                                currentWanted.treasureChoiceIDs.Remove((item as ItemTreasure).treasureID);
                            }
                            , (chosen) =>
                            {
                                //整合为一项, 无论如何都从panel移除, 逃跑予以复原, 选择继续丢入treasureList
                                if (chosen)
                                {
                                    // Every unpicked treasure ID still in treasureChoiceIDs is
                                    // pooled, then the list is cleared.
                                    foreach (var id in currentWanted.treasureChoiceIDs)
                                    {
                                        Singleton<WantedManager>.Instance().wantedProcess.AddTreasurePool(id);
                                    }
                                    currentWanted.treasureChoiceIDs.Clear();
                                    BountySignOutNoAni(cell, bountyTreasureChoiceCell);
                                }
                            });
                    });
                    
                    bountyCells.Add(bountyTreasureChoiceCell);
                    break;
                }
                case ItemType.TalentChoice:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);

                    var bountyTalentChoiceCell = cell.AddComponent<BountyTalentChoiceCell>();
                    
                    bountyTalentChoiceCell.Init(items[i], RewardTag.TreasureChoice, () =>
                    {
                        Singleton<WantedManager>.Instance().ShowTalentChioce((bountyTalentChoiceCell.item as TalentChoice).datas
                            , (item) =>
                            {
                                Singleton<WantedManager>.Instance().wantedProcess.AddTalentPool((item as ItemTalent).dataTalent);
                                
                                // talentChoices holds groups of talent IDs. The picked ID is
                                // removed only from the first group that contains it, and the loop
                                // then stops.
                                for (int j = 0; j < currentWanted.talentChoices.Count; j++)
                                {
                                    if (currentWanted.talentChoices[j].Contains((item as ItemTalent).dataTalent.ID))
                                    {
                                        currentWanted.talentChoices[j].Remove((item as ItemTalent).dataTalent.ID);
                                        break;
                                    }
                                }
                                
                            }
                            , (chosen) =>
                            {
                                //整合为一项, 无论如何都从panel移除, 逃跑予以复原, 选择继续丢入treasureList
                                if (chosen)
                                {
                                    // Every ID left in every group is pooled before all groups are
                                    // cleared. For example, groups [[a,b],[c]] become [[b],[c]]
                                    // after picking a, and then b and c are pooled.
                                    foreach (var idGroup in currentWanted.talentChoices)
                                    {
                                        foreach (var id in idGroup)
                                        {
                                            Singleton<WantedManager>.Instance().wantedProcess.AddTalentPool(id);
                                        }
                                    }
                                    
                                    currentWanted.talentChoices.Clear();
                                    BountySignOutNoAni(cell, bountyTalentChoiceCell);
                                }
                            });
                    });
                    
                    bountyCells.Add(bountyTalentChoiceCell);
                    break;
                }
                case ItemType.Expansion:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);

                    var bountyExpansionCell = cell.AddComponent<BountyExpansionCell>();
                    
                    bountyExpansionCell.Init(items[i], RewardTag.Expansion, () =>
                    {
                        // SetLoad receives 1, and the expansion flag is cleared so the reward is
                        // not offered again.
                        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetLoad(1);
                        
                        currentWanted.expansion = false;
                        BountySignOut(cell, bountyExpansionCell);
                    });
                    
                    bountyCells.Add(bountyExpansionCell);
                    break;
                }
                case ItemType.Event:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);
                    
                    var bountyEventCell = cell.AddComponent<BountyEventCell>();
                    
                    bountyEventCell.Init(items[i], RewardTag.Event, () =>
                    {
                        var val = (bountyEventCell.item as ItemEvent).eventID;
                        // The eventID is removed from extraEventItem before the event runs.
                        currentWanted.extraEventItem.Remove(val);//结算完成remove
                        
                        EncounterEvent.Event(val);
                        // This removal skips CheckBountyOver, so taking the last cell this way
                        // does not close the panel here. Closing waits for a later Show or
                        // CheckBountyOver.
                        BountySignOutWithOutCheckOver(cell, bountyEventCell);
                    });
                    
                    bountyCells.Add(bountyEventCell);
                    break;
                }
                case ItemType.Restore:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);

                    var bountyRestoreCell = cell.AddComponent<BountyRestoreCell>();
                    
                    bountyRestoreCell.Init(items[i], RewardTag.Restore, () =>
                    {
                        var shipData = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
                        // A full restore sets HP and move to their maximums and clears the repaire
                        // flag.
                        shipData.SetHP_Normal(shipData.maxHP);
                        shipData.SetMove_Normal(shipData.maxMove);
                        
                        currentWanted.repaire = false;
                        BountySignOut(cell, bountyRestoreCell);
                    });
                    
                    bountyCells.Add(bountyRestoreCell);
                    break;
                }
                case ItemType.RestoreHalf:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);
                    
                    var bountyRestoreHalfCell = cell.AddComponent<BountyRestoreHalfCell>();
                    
                    bountyRestoreHalfCell.Init(items[i], RewardTag.Restore, () =>
                    {
                        var shipData = Singleton<ShipDatasManager>.Instance().currentPlayerShipData;
                        // A half restore rounds up. A maxHP of 7 gives 7 / 2.0 = 3.5, which
                        // becomes 4; a maxMove of 4 gives 2.
                        shipData.SetHP_Normal((int) Mathf.Ceil(shipData.maxHP / 2.0f));
                        shipData.SetMove_Normal((int) Mathf.Ceil(shipData.maxMove / 2.0f));
                        
                        currentWanted.repaire = false;
                        BountySignOut(cell, bountyRestoreHalfCell);
                    });
                    
                    bountyCells.Add(bountyRestoreHalfCell);
                    break;
                }
                case ItemType.CorePoint:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);
                    
                    var bountyCorePointCell = cell.AddComponent<BountyCorePointCell>();
                    
                    bountyCorePointCell.Init(items[i], RewardTag.Material, () =>
                    {
                        // corePoint is zeroed, the item's num goes to AddPowerWeight, and a
                        // localized info message formatted with num is shown.
                        currentWanted.corePoint  = 0;
                        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight((bountyCorePointCell.item as ItemCorePoint).num);
                        
                        //提示score获得
                        Singleton<UIManager>.Instance().CreateCoreInfo(
                            string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd")
                                , (bountyCorePointCell.item as ItemCorePoint).num));
                        
                        BountySignOut(cell, bountyCorePointCell);
                    });
                    
                    bountyCells.Add(bountyCorePointCell);
                    break;
                }
                case ItemType.ExtraDays:
                {
                    cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.bountyCell);
                    
                    var bountyExtraDaysCell = cell.AddComponent<BountyExtraDaysCell>();
                    
                    bountyExtraDaysCell.Init(items[i], RewardTag.Material, () =>
                    {
                        // extraDays is zeroed, and the item's num is passed to AddDays.
                        currentWanted.extraDays = 0;
                        Singleton<WantedManager>.Instance().wantedProcess.AddDays((bountyExtraDaysCell.item as ItemExtraDays).num);
                        
                        BountySignOut(cell, bountyExtraDaysCell);
                    });
                    
                    bountyCells.Add(bountyExtraDaysCell);
                    break;
                }
            }
            
            // With worldPositionStays false, the Content grid places the cell from its local
            // values. The scale is then reset to one.
            cell.transform.SetParent(GetController<GridLayoutGroup>("Content").transform, false);
            cell.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Same as BountySignOut, except the panel stays open even when no cells remain.
    /// </summary>
    void BountySignOutWithOutCheckOver(GameObject cell, BountyBaseCell bountyBaseCell)
    {
        //如果有itemtips界面开启先关闭这个界面
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        //移除正在展示的itemCell
        bountyCells.Remove(bountyBaseCell);

        // Unity defers Destroy to the end of the frame. The list removal above is immediate, so
        // the count checks already see the cell gone.
        Destroy(cell);
        
        CheckMax();
    }

    //领取了奖励的操作
    void BountySignOut(GameObject cell, BountyBaseCell bountyBaseCell)
    {
        //如果有itemtips界面开启先关闭这个界面
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        //移除正在展示的itemCell
        bountyCells.Remove(bountyBaseCell);

        Destroy(cell);

        // If this was the last cell, the panel closes with the hide animation.
        CheckBountyOver();
        
        CheckMax();
    }

    void BountySignOutNoAni(GameObject cell, BountyBaseCell bountyBaseCell)
    {
        //如果有itemtips界面开启先关闭这个界面
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        //移除正在展示的itemCell
        bountyCells.Remove(bountyBaseCell);

        Destroy(cell);

        //关闭后如果panel数量为0则关闭
        CheckBountyOver(false);
        
        // Same as BountySignOut, but an empty panel closes through HideImmediately instead of the
        // animated Hide.
        CheckMax();
    }

    /// <summary>
    /// Returns false after closing when no cells remain, and true otherwise. With hideAni true the
    /// panel hides with its animation; with false it hides immediately. On a gamepad, a true result
    /// also moves selection to the first interactable cell, so focus does not stay on the removed
    /// cell.
    /// </summary>
    public bool CheckBountyOver(bool hideAni = true)
    {
        //关闭后如果panel数量为0则关闭
        if (bountyCells.Count == 0)
        {
            if (hideAni)
            {
                //播放关闭动画
                Hide();
            }
            else
            {
                HideImmediately();
            }
            
            //传入事件面板
            ClosePanel();
            // False tells the caller that the panel was closed.
            return false;
        }

        // Only a gamepad needs selection moved. Other devices keep whatever they had.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            foreach (var cell in bountyCells)
            {
                if (cell.buttonExtension != null && cell.buttonExtension.IsInteractable())
                {
                    Singleton<UIControllerManager>.Instance().ReselectSelectable(cell.buttonExtension);
                    return true;
                }
            }
        }

        return true;
    }
    
    void Update()
    {
        if (cancelButton != null)
        {
            // The check runs every frame because cells come and go as they are claimed.
            if (CheckEscapeable())
            {
                cancelButton.interactable = true;
            }
            else
            {
                cancelButton.interactable = false;
            }
        }
    }
    
    bool CheckEscapeable()
    {
        //检查为事件或者没有选择
        int num = 0;
        // Returns false as soon as any cell has no item. Otherwise it returns true only if at
        // least one non-event cell exists. For example, [coin, event] gives true, while [event] or
        // an empty list gives false.
        foreach (var cell in bountyCells)
        {
            if (cell.item != null && cell.item.itemType != ItemType.Event)
            {
                num++;
            }
            else if(cell.item == null)
            {
                return false;
            }
        }

        if (num > 0)
        {
            return true;
        }
        
        return false;
    }

    void Escape()
    {
        // Non-event cells are collected first because BountySignOut removes entries from
        // bountyCells, which cannot change while it is being iterated.
        List<BountyBaseCell> escapeList = new List<BountyBaseCell>();
        foreach (var cell in bountyCells)
        {
            if (cell.item.itemType != ItemType.Event)
            {
                escapeList.Add(cell);
            }
        }
       
        foreach (var cell in escapeList)
        {
            // These cells are removed without running the claim actions given to their Init, so
            // their rewards are dropped and their Wanted fields are left as they were. Each call
            // runs CheckBountyOver, so the panel closes once no cells remain.
            BountySignOut(cell.gameObject, cell);
        }
    }

    void ClosePanel()
    {
        // bountyOver is set before the vacation event panel opens. That panel gets the Wanted's
        // eventGroup, its days, and true.
        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.bountyOver = true;//奖励结束
        //关闭后弹出
        Singleton<UIManager>.Instance().ShowPanel<VacationEventPanel>(FilePath.vacationEventPanel, UI_Layer.Bottom, panel =>
        {
            panel.
                Init(Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup,
                     Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup.days, true);
        } );
    }
    
    protected override void OnClick(string btnName)
    {
        if(btnName == "CancelButton")
        {
            // The confirm panel opens on the Overlay layer with the localized escape text, and
            // Escape is passed as its action.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, 
                (panel) =>
                {
                    panel.Init(LeanLocalization.GetTranslationText("BountyPanel/EscapeCheckInfo"), Escape, true);
                });
        }
    }
}
