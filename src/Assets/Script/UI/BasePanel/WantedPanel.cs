/*
 * Fills the bounty screen for a single Wanted target and lets the player fight it or reroll it.
 * Awake looks up the labels, images and containers by name, and Init, which needs those lookups,
 * writes the target's texts and sprites, builds the key-unit cells from the ship data or a
 * boss-fight entry, and adds one reward tag per reward that is present. OnClick either starts the
 * battle through the callback saved in Init or spends a reroll. Show plays the bounty music and
 * syncs the refresh button with the global reroll count.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class WantedPanel : BasePanel
{
    /// <summary>
    /// Kept from Init so EnterTheBattle can pass its enemy data and battle event ID.
    /// </summary>
    private Wanted wanted;

    public Transform unitBase;

    private TextMeshProUGUI crimeName;
    private TextMeshProUGUI ship;
    private TextMeshProUGUI dangerText;
    private TextMeshProUGUI shipDes;
    private Image image;
    private Image image_1;
    private Image image_2;
    private Image image_3;
    private LayoutGroup rewardContent;

    /// <summary>
    /// Callback supplied by Init; EnterTheBattle does nothing while it is null.
    /// </summary>
    Action<DataEnemyShip, int> enterBattle;

    private TextMeshProUGUI keyUnitTextLack;

    public ButtonExtension refreshButton;

    protected override void Awake()
    {
        // The GetController lookups below depend on the base Awake having run first.
        base.Awake();

        crimeName = GetController<TextMeshProUGUI>("CrimeName");
        ship = GetController<TextMeshProUGUI>("Ship");
        dangerText = GetController<TextMeshProUGUI>("Danger");
        shipDes = GetController<TextMeshProUGUI>("ShipDes");
        image = GetController<Image>("Image");
        image_1 = GetController<Image>("Image_1");
        image_2 = GetController<Image>("Image_2");
        image_3 = GetController<Image>("Image_3");
        rewardContent = GetController<GridLayoutGroup>("RewardContent");
        refreshButton = GetController<ButtonExtension>("RefreshButton");
        keyUnitTextLack = GetController<TextMeshProUGUI>("KeyUnitTextLack");
    }

    /// <summary>
    /// Passing a non-null bossFight takes the key units from that entry instead of from the enemy
    /// ship's data.
    /// </summary>
    public void Init(Wanted wanted, Action<DataEnemyShip, int> enterBattle, DataBossFight bossFight = null)
    {
        this.wanted = wanted;
        this.enterBattle = enterBattle;
        var data = wanted.enemyData;
        crimeName.text = LeanLocalization.GetTranslationText(data.PilotName);
        ship.text = LeanLocalization.GetTranslationText(data.Name);

        // Low is the fallback, so an EnemyType other than 0, 1 or 2 still shows the Low text.
        string dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/Low");
        switch (data.EnemyType)
        {
            case 0:
                dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/Low");
                break;
            case 1:
                dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/Mid");
                break;
            case 2:
                dangerString = LeanLocalization.GetTranslationText("WantedPanel/Danger/High");
                break;
        }

        if (bossFight == null)
        {
            CreateKeyUnits(data);
        }
        else
        {
            CreateKeyUnitsBossFight(bossFight);
        }
        dangerText.text = dangerString;

        shipDes.text = LeanLocalization.GetTranslationText(data.Des);
        // Image_1 and Image_2 reuse the main sprite, while Image_3 loads the same path with
        // "_glow" appended.
        image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteWanted + data.Image);
        image_1.sprite = image.sprite;
        image_2.sprite = image.sprite;
        image_3.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteWanted + data.Image + "_glow");

        var rewardRoot = rewardContent.transform;
        // Old tags are removed first, so calling Init again does not stack them.
        rewardRoot.DeleteChildren();
        // Tags appear in the order of these checks; for example, rewardStarCoin 50 and two
        // treasure IDs, with everything else zero or false, give a StarCoin tag followed by a
        // Treasure tag.
        if (wanted.rewardStarCoin > 0)
            CreateRewardTag(rewardRoot, RewardTag.StarCoin);
        if (wanted.move > 0)
            CreateRewardTag(rewardRoot, RewardTag.Move);
        if (wanted.treasureIDs.Count > 0)
            CreateRewardTag(rewardRoot, RewardTag.Treasure);
        if (wanted.treasureChoiceIDs.Count > 0)
            CreateRewardTag(rewardRoot, RewardTag.TreasureChoice);
        if (wanted.unitChoiceIDs.Count > 0)
            CreateRewardTag(rewardRoot, RewardTag.UnitChoice);
        if (wanted.expansion)
            CreateRewardTag(rewardRoot, RewardTag.Expansion);
        if (wanted.corePoint > 0)
            CreateRewardTag(rewardRoot, RewardTag.Material);
        if (wanted.extraDays > 0)
            CreateRewardTag(rewardRoot, RewardTag.ExtraDays);
        if (wanted.repaire)
            CreateRewardTag(rewardRoot, RewardTag.Restore);
        if (wanted.legend)
            CreateRewardTag(rewardRoot, RewardTag.Legend);
        // With no tags the reward area is hidden instead of being left as an empty grid.
        if (rewardRoot.transform.childCount == 0)
        {
            rewardRoot.gameObject.SetActive(false);
        }
        else
        {
            rewardRoot.gameObject.SetActive(true);
        }

        EventCenter.Instance().EventTrigger(EventName.wantedInit);
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "EnterBattle")
        {
            // Asks for confirmation only when the current ship's load limit is above its
            // equipped-unit limit, unequipped item units exist and the ship has an empty cell;
            // otherwise the battle starts at once.
            if (ShipDatasManager.Instance().currentPlayerShipData.shipLoadLimit > ShipDatasManager.Instance().currentPlayerShipData.GetShipUnitsEquiptLimits() && ItemManager.Instance().itemUnits.Count > 0 && ShipDatasManager.Instance().currentPlayerShipData.GetEmptyShipCells().Count != 0)
            {
                UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
                {
                    panel.Init(LeanLocalization.GetTranslationText("WantedPanel/CheckInfo"), EnterTheBattle, true);
                });
            }
            else
            {
                EnterTheBattle();
            }
        }
        else if (btnName == "RefreshButton")
        {
            // With no rerolls left the click is ignored and the count is not changed.
            if (Define.defineValue.enemyWantedRerollCount <= 0)
            {
                return;
            }
            // The count is spent before the reroll runs, even when the boss-fight branch finds no
            // active panel to reroll.
            Define.defineValue.enemyWantedRerollCount--;
            // Outside a successive boss run the manager rerolls the bounty; during one, the
            // current enemy is rerolled only if the HistoryBossFight panel is open and active.
            if (!WantedManager.Instance().wantedProcess.onBossSuccessive)
            {
                WantedManager.Instance().RerollWanted();
            }
            else
            {
                var panel = UIManager.Instance().GetPanel<HistoryBossFight>(FilePath.historyBossFight);
                if (panel != null && panel.gameObject.activeInHierarchy)
                {
                    panel.ReRandomCurrentEnemyShip();
                }
            }
        }
    }

    /// <summary>
    /// Hides the button only when the count is exactly 0; it is refreshed from Show, not after each
    /// reroll.
    /// </summary>
    public void ActiveRefreshButton()
    {
        if (Define.defineValue.enemyWantedRerollCount == 0)
            refreshButton.gameObject.SetActive(false);
        else
            refreshButton.gameObject.SetActive(true);
    }


    /// <summary>
    /// The panel is hidden before the callback runs; with a null callback it stays open.
    /// </summary>
    private void EnterTheBattle()
    {
        if (enterBattle != null)
        {
            Hide();
            //初始化
            enterBattle(wanted.enemyData, wanted.battleEventID);
        }
    }

    public override void Show()
    {
        base.Show();
        // Bounty music plays only while a process exists and its status is During.
        if (WantedManager.Instance().wantedProcess != null)
        {
            if (WantedManager.Instance().wantedProcess.processStatus == WantedProcessStatus.During)
                Singleton<AudioManager>.Instance().PlayBackgroundMusic(FilePath.music + "Wanted");
        }
        ActiveRefreshButton();
    }

    /// <summary>
    /// Picks a key-unit set by damage advance level, and lv2 wins when both flags are set; each
    /// level's LV array is read at the same indexes as its ID array, so it must be at least as
    /// long.
    /// </summary>
    void CreateKeyUnits(DataEnemyShip enemyData)
    {
        int advance = 0;
        if (WantedManager.Instance().wantedProcess.processAdvance.advance_damage_lv2)
        {
            advance = 2;
        }
        else if (WantedManager.Instance().wantedProcess.processAdvance.advance_damage_lv1)
        {
            advance = 1;
        }

        List<UnitData> datas = new List<UnitData>();
        if (advance == 0)
        {
            // A null ID array returns early, leaving the current cells and the lack text as they
            // are.
            if (enemyData.KeyUnitIDs == null) return;
            for (int i = 0; i < enemyData.KeyUnitIDs.Length; i++)
            {
                datas.Add(new UnitData(enemyData.KeyUnitIDs[i], enemyData.KeyUnitLVs[i]));
            }
        }
        else if (advance == 1)
        {
            if (enemyData.KeyUnitIDs_1 == null) return;
            for (int i = 0; i < enemyData.KeyUnitIDs_1.Length; i++)
            {
                datas.Add(new UnitData(enemyData.KeyUnitIDs_1[i], enemyData.KeyUnitLVs_1[i]));
            }
        }
        else if (advance == 2)
        {
            if (enemyData.KeyUnitIDs_2 == null) return;
            for (int i = 0; i < enemyData.KeyUnitIDs_2.Length; i++)
            {
                datas.Add(new UnitData(enemyData.KeyUnitIDs_2[i], enemyData.KeyUnitLVs_2[i]));
            }
        }
        CreateKeyUnitByList(datas);
    }

    /// <summary>
    /// Boss-fight version with a single ID and LV set and the same parallel-array rule.
    /// </summary>
    void CreateKeyUnitsBossFight(DataBossFight enemyData)
    {
        List<UnitData> datas = new List<UnitData>();
        if (enemyData.KeyUnitIDs == null) return;
        for (int i = 0; i < enemyData.KeyUnitIDs.Length; i++)
        {
            datas.Add(new UnitData(enemyData.KeyUnitIDs[i], enemyData.KeyUnitLVs[i]));
        }
        CreateKeyUnitByList(datas);
    }

    /// <summary>
    /// Rebuilds every cell under unitBase from the list and shows the lack text only when the list
    /// is empty.
    /// </summary>
    void CreateKeyUnitByList(List<UnitData> unitDatas)
    {
        unitBase.DeleteChildren();
        for (int i = 0; i < unitDatas.Count; i++)
        {
            ShowCaseUnitCell cell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.unitCell).AddComponent<ShowCaseUnitCell>();
            cell.transform.SetParent(unitBase, false);
            // The cell and its label are set to UtilsClass.oneXnega before Refresh fills the cell.
            cell.transform.localScale = Utils.UtilsClass.oneXnega;
            cell.GetComponentInChildren<TextMeshProUGUI>().transform.localScale = Utils.UtilsClass.oneXnega;
            cell.autoSelect = false;
            cell.Refresh(unitDatas[i], true);
            // The star mark is reset to unit scale after Refresh.
            cell.itemCell.starMark.transform.localScale = new Vector3(1f, 1f, 1f);//升温也会乘上x-1...
        }
        if (unitDatas.Count == 0)
        {
            keyUnitTextLack.gameObject.SetActive(true);
        }
        else
        {
            keyUnitTextLack.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads a tag prefab, parents it without keeping world position, and sets its icon and
    /// localized description key.
    /// </summary>
    void CreateRewardTag(Transform father, RewardTag rewardTag)
    {
        GameObject reward = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.rewardTag);
        reward.transform.SetParent(father, false);
        reward.transform.localScale = Vector3.one;
        reward.GetComponent<Image>().sprite = Wanted.GetSpriteByTag(rewardTag);
        reward.GetComponent<SelectableExtension>().SetDes(GetRewardTagByName(rewardTag),false);
    }
    /// <summary>
    /// Maps a tag to its localization key; RestoreHalf shares the Restore key, and any tag not
    /// listed returns null.
    /// </summary>
    string GetRewardTagByName(RewardTag tag)
    {
        string str = null;
        switch (tag)
        {
            case RewardTag.StarCoin:
                str = "CommonTips/RewardTag/StarCoin";
                break;
            case RewardTag.Treasure:
                str = "CommonTips/RewardTag/Treasure";
                break;
            case RewardTag.TreasureChoice:
                str = "CommonTips/RewardTag/TreasureChoice";
                break;
            case RewardTag.UnitChoice:
                str = "CommonTips/RewardTag/UnitChoice";
                break;
            case RewardTag.Expansion:
                str = "CommonTips/RewardTag/Expansion";
                break;
            case RewardTag.Material:
                str = "CommonTips/RewardTag/Material";
                break;
            case RewardTag.Restore:
                str = "CommonTips/RewardTag/Restore";
                break;
            case RewardTag.Legend:
                str = "CommonTips/RewardTag/Legend";
                break;
            case RewardTag.Move:
                str = "CommonTips/RewardTag/Move";
                break;
            case RewardTag.RestoreHalf:
                str = "CommonTips/RewardTag/Restore";
                break;
        }
        return str;
    }
}
