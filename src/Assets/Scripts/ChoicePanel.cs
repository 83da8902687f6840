/*
 * Shows a panel of reward cards (ship units, treasures or talents) and lets the player pick up to
 * a set number of them. An Init overload, or an Init...ChoiceSave method that restores a saved
 * choice, destroys the old cells, stores the callbacks and the pick count, and builds one cell per
 * item through CreateRewards. Each cell's click lambda spends a pick, grants the item, removes the
 * cell and hides the panel when picks or cells run out. OnClickAction and OnEndAction report each
 * pick and the end of the choice to the caller. Init must run before any click; Show and Hide
 * toggle the cells and the other panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChoicePanel : BasePanel
{
    /// <summary>
    /// Cells currently on screen. Each Init destroys them all, and a click removes and destroys its
    /// own cell, so the count is the number of offers still left.
    /// </summary>
    public List<RewardBaseCell> rewardCells = new List<RewardBaseCell>();
    /// <summary>
    /// Called once the choice ends: true when picks run out, the last cell is taken or the offer is
    /// empty, false from the close button.
    /// </summary>
    private Action<bool> endAction;
    /// <summary>
    /// Caller's handler, run with each picked item before that item is granted.
    /// </summary>
    private Action<Item> clickAction;
    private HorizontalLayoutGroup contentBase;
    public Canvas can;
    /// <summary>
    /// Picks left. Each click lowers it by one, except for the one treasure ID noted below; at zero
    /// the panel hides and further clicks grant nothing.
    /// </summary>
    public int times;
    private Button closeButton;

    protected override void Awake()
    {
        base.Awake();
        // Both the panel's own Canvas and the can Canvas are put on the UI sorting layer, so they
        // draw in the same layer.
        GetComponent<Canvas>().sortingLayerName = "UI";
        can.sortingLayerName = "UI";
        contentBase = GetController<HorizontalLayoutGroup>("Content");
        closeButton = GetController<Button>("CloseButton");
    }

    public override void Show()
    {
        base.Show();
        foreach (RewardBaseCell item in rewardCells)
        {
            if (item != null)
                item.gameObject.SetActive(true);
        }

        // Any open item tooltip is closed first, then the other panels are hidden while this one
        // is up; Hide reverses this with ShowAllPanel.
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        UIManager.Instance().HideAllPanel(this, this);
        StartCoroutine(RefreshSize());
        // When the inventory panel is open, this panel is passed to its bountyEventPanel's
        // SignBlock.
        InventoryPanel panel = UIManager.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (panel.gameObject.activeInHierarchy) 
            panel.bountyEventPanel.SignBlock(this);
    }

    private IEnumerator RefreshSize()
    {
        // Turning the layout group off and back on after the frame ends makes it lay out the cells
        // again, after Init has parented new cells into it.
        contentBase.enabled = false;
        yield return StaticTool.waitForEndOfFrame;
        contentBase.enabled = true;
    }

    public override void Hide()
    {
        base.Hide();
        // Cells are only deactivated here; they are destroyed by the next Init or when they are
        // clicked.
        foreach (RewardBaseCell item in rewardCells)
        {
            if (item != null)
                item.gameObject.SetActive(false);
        }

        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        UIManager.Instance().ShowAllPanel(this);
    }

    public void Init(List<ItemUnit> itemUnits, int choiceTimes, Action<Item> clickAction, Action<bool> endCallback,
        bool hasBackButton = true)
    {
        endAction = endCallback;
        this.clickAction = clickAction;
        times = choiceTimes;
        // With chooseUnitAll set, the pick count becomes the item count, so every offered unit can
        // be taken.
        if (Define.defineValue.chooseUnitAll)
            times = itemUnits.Count;
        // Cells from the previous choice are destroyed before the list is cleared, so a reused
        // panel never mixes old and new offers.
        foreach (RewardBaseCell rewardCell in rewardCells)
            Destroy(rewardCell.gameObject);

        rewardCells.Clear();
        // An empty offer closes the panel at once and still reports true to endCallback, so the
        // caller carries on as if the choice were finished.
        if (itemUnits.Count == 0)
        {
            Hide();
            OnEndAction();
            return;
        }

        CreateRewards(itemUnits);
        if (hasBackButton)
            closeButton.gameObject.SetActive(true);
        else
            closeButton.gameObject.SetActive(false);
        EventCenter.Instance().EventTrigger(EventName.unitChoiceStart);
    }

    /// <summary>
    /// Restores an unfinished unit choice from a ChoiceProcess. baseTimes becomes the pick count
    /// and each saved unit is wrapped in a new ItemUnit; the rest works like the unit Init.
    /// </summary>
    public void InitUnitChoiceSave(ChoiceProcess choiceProcess, Action<Item> clickAction, Action<bool> endCallback,
        bool hasBackButton = true)
    {
        endAction = endCallback;
        this.clickAction = clickAction;
        times = choiceProcess.baseTimes;
        List<ItemUnit> datas = new List<ItemUnit>();
        foreach (var unit in choiceProcess.units)
            datas.Add(new ItemUnit(unit));
        if (Define.defineValue.chooseUnitAll)
            times = datas.Count;
        foreach (RewardBaseCell rewardCell in rewardCells)
            Destroy(rewardCell.gameObject);

        rewardCells.Clear();
        if (datas.Count == 0)
        {
            Hide();
            OnEndAction();
            return;
        }

        CreateRewards(datas);
        if (hasBackButton)
            closeButton.gameObject.SetActive(true);
        else
            closeButton.gameObject.SetActive(false);
        EventCenter.Instance().EventTrigger(EventName.unitChoiceStart);
    }


    public void Init(List<ItemTreasure> itemTreasures, int choiceTimes, Action<Item> clickAction,
        Action<bool> endCallback, bool hasBackButton = true)
    {
        endAction = endCallback;
        this.clickAction = clickAction;
        times = choiceTimes;
        if (Define.defineValue.chooseTreasureAll)
            times = itemTreasures.Count;
        foreach (RewardBaseCell rewardCell in rewardCells)
            Destroy(rewardCell.gameObject);

        rewardCells.Clear();
        if (itemTreasures.Count == 0)
        {
            Hide();
            OnEndAction();
            return;
        }

        CreateRewards(itemTreasures);
        if (hasBackButton)
            closeButton.gameObject.SetActive(true);
        else
            closeButton.gameObject.SetActive(false);
        EventCenter.Instance().EventTrigger(EventName.treasureChoiceStart);
    }


    public void InitTreasureChoiceSave(ChoiceProcess choiceProcess, Action<Item> clickAction,
        Action<bool> endCallback, bool hasBackButton = true)
    {
        endAction = endCallback;
        this.clickAction = clickAction;
        times = choiceProcess.baseTimes;
        List<ItemTreasure> treasures = new List<ItemTreasure>();
        // IDs with no treasure data are skipped, so the rebuilt offer can be shorter than the
        // saved one. In that case chooseTreasureAll counts only the treasures that were found.
        foreach (var treasure in choiceProcess.treasures)
        {
            var dataTreasure = Tool.Database.DataTreasureManager.Instance().GetDataByID(treasure);
            if (dataTreasure != null)
                treasures.Add(new ItemTreasure(dataTreasure));
        }

        if (Define.defineValue.chooseTreasureAll)
            times = treasures.Count;
        foreach (RewardBaseCell rewardCell in rewardCells)
            Destroy(rewardCell.gameObject);

        rewardCells.Clear();
        if (treasures.Count == 0)
        {
            Hide();
            OnEndAction();
            return;
        }

        CreateRewards(treasures);
        if (hasBackButton)
            closeButton.gameObject.SetActive(true);
        else
            closeButton.gameObject.SetActive(false);
        EventCenter.Instance().EventTrigger(EventName.treasureChoiceStart);
    }


    /// <summary>
    /// Talent variant: unlike the unit and treasure overloads, it has no choose-all override and
    /// raises no choice-start event.
    /// </summary>
    public void Init(List<ItemTalent> itemTalents, int choiceTimes, Action<Item> clickAction, Action<bool> endCallback,
        bool hasBackButton = true)
    {
        endAction = endCallback;
        this.clickAction = clickAction;
        times = choiceTimes;
        foreach (RewardBaseCell rewardCell in rewardCells)
            Destroy(rewardCell.gameObject);

        rewardCells.Clear();
        if (itemTalents.Count == 0)
        {
            Hide();
            OnEndAction();
            return;
        }

        CreateRewards(itemTalents);
        if (hasBackButton)
            closeButton.gameObject.SetActive(true);
        else
            closeButton.gameObject.SetActive(false);
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "CloseButton":
                Hide();
                // Closing passes false, telling the caller that the choice ended without running
                // out of picks.
                OnEndAction(false);
                break;
        }
    }

    private void OnClickAction(Item item)
    {
        clickAction?.Invoke(item);
        // This runs before the clicked cell is removed, so rewardCells.Count <= 1 means the last
        // cell was just picked. Example: times 2 and three cells. The first click leaves times 1
        // and three cells, so the choice does not end. The second click makes times 0, so
        // endAction(true) fires.
        if (times == 0 || rewardCells.Count <= 1)
            OnEndAction();
    }

    private void OnEndAction(bool chosen = true)
    {
        endAction?.Invoke(chosen);
    }

    public void CreateRewards(List<ItemUnit> itemUnits)
    {
        for (int i = 0; i < itemUnits.Count; i++)
        {
            // The cell component is added to the GameObject that the loader returns for the unit
            // cell path.
            var rewardCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.unitCell)
                .AddComponent<RewardUnitCell>();
            rewardCell.Init(itemUnits[i], () =>
            {
                // With no picks left, the click only hides the panel and grants nothing.
                if (times == 0)
                {
                    Hide();
                    return;
                }

                // The panel is hidden before OnClickAction runs, so the end callback fires with
                // the panel already closed.
                times--;
                if (times == 0)
                    Hide();
                OnClickAction(rewardCell.item);
                // The unit is granted after the caller's click handler has run.
                ItemManager.Instance().AddItem(rewardCell.item as ItemUnit);
                UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                rewardCells.Remove(rewardCell);
                Destroy(rewardCell.gameObject);
                if (rewardCells.Count == 0)
                    Hide();
            });
            rewardCells.Add(rewardCell);
            // Passing false keeps the cell's local transform rather than its world position; scale
            // is then reset to one under the layout group.
            rewardCell.transform.SetParent(contentBase.transform, false);
            rewardCell.transform.localScale = Vector3.one;
        }
    }

    public void CreateRewards(List<ItemTreasure> itemTreasures)
    {
        for (int i = 0; i < itemTreasures.Count; i++)
        {
            var rewardCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTreasureCell)
                .AddComponent<RewardTreasureCell>();
            rewardCell.Init(itemTreasures[i], () =>
            {
                if (times == 0)
                {
                    Hide();
                    return;
                }

                //合成的圣杯（第四层BOSS奖励）不算入选择数量
                if ((rewardCell.item as ItemTreasure).treasureID != 5017)
                    times--;

                // When that ID is picked, times stays unchanged, so it costs no pick and the panel
                // stays open unless it was the last cell.
                if (times == 0)
                    Hide();
                OnClickAction(rewardCell.item);
                // Treasures go to ItemManager through AddTreasure instead of AddItem.
                ItemManager.Instance().AddTreasure(rewardCell.item as ItemTreasure);
                UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                rewardCells.Remove(rewardCell);
                Destroy(rewardCell.gameObject);
                if (rewardCells.Count == 0)
                    Hide();
            });
            rewardCells.Add(rewardCell);
            rewardCell.transform.SetParent(contentBase.transform, false);
            rewardCell.transform.localScale = Vector3.one;
        }
    }

    public void CreateRewards(List<ItemTalent> itemTalents)
    {
        for (int i = 0; i < itemTalents.Count; i++)
        {
            var rewardCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemTalentCell)
                .AddComponent<RewardTalentCell>();
            rewardCell.Init(itemTalents[i], () =>
            {
                if (times == 0)
                {
                    Hide();
                    return;
                }

                times--;
                if (times == 0)
                    Hide();
                OnClickAction(rewardCell.item);
                // Talents are not stored as items; the talent ID is added to the current pilot
                // data.
                Singleton<ShipDatasManager>.Instance().currentPilotData.AddTalent((rewardCell.item as ItemTalent).dataTalent.ID);
                UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                rewardCells.Remove(rewardCell);
                Destroy(rewardCell.gameObject);
                if (rewardCells.Count == 0)
                    Hide();
            });
            rewardCells.Add(rewardCell);
            rewardCell.transform.SetParent(contentBase.transform, false);
            rewardCell.transform.localScale = Vector3.one;
        }
    }
}
