/// <summary>
/// 型舰单元面板，用于改造符文或者飞猪舰长所触发的船舰单位替换机制，以及水晶蜘蛛所触发的移除机制
/// </summary>

using Lean.Localization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

/// <summary>
/// Adds a detail cell and a tips panel on top of BaseHandleUnitPanel that show the selected input
/// unit, and keeps them in step while units are dragged.
/// </summary>
public class SelectUnitPanel : BaseHandleUnitPanel
{
    /// <summary>
    /// 当前选择的cell
    /// </summary>
    public ItemCell selectCell;

    public ItemTipsPanel unitPanel;

    /// <summary>
    /// 离开单位面板显示时
    /// </summary>
    protected override void ShowInfoExit(UnitData unitData)
    {
        // Nothing changes while a drag is in progress; DragEnd calls this method again once the
        // drag finishes.
        if (Singleton<DragManager>.Instance().isDragging)
        {
            return;
        }
        
        if (selectInputLists.Count > 0)
        {
            // Falls back to the last selected pair when the unit just left is not among the
            // selections; input and output lists are read at the same index, so they must stay the
            // same length.
            int idIndex = selectInputLists.Count - 1;
            if (selectInputLists.Contains(unitData))
            {
                idIndex = selectInputLists.IndexOf(unitData);
            }

            currentUnitDataInput = selectInputLists[idIndex];
            currentUnitDataOutput = selectOutputLists[idIndex];

            SetCheck(true);

            // Tips are rebuilt only when the shown unit differs from the current input.
            if (selectCell.unitData != currentUnitDataInput)
            {
                SeletedCreateTips();
            }
        }
        else
        {
            ClearInfo();
            SetCheck(false);
        }
    }

    protected override void Update()
    {
        base.Update();

        // During a drag with nothing selected, previews the dragged unit, preferring a ship-grid
        // drag over an inventory-cell drag.
        if (Singleton<DragManager>.Instance().isDragging && currentUnitDataInput == null)
        {
            if (ShipUnitVisual.draggingShipCell != null)
            {
                ShowInfoCheck(ShipUnitVisual.draggingShipCell.unitData);
            }
            else if (ItemCell.draggingItemCell != null)
            {
                ShowInfoCheck(ItemCell.draggingItemCell.unitData);
            }
        }
    }

    protected override void DragEnd(object dragObject, UnitData unitData)
    {
        base.DragEnd(dragObject, unitData);

        // Recomputes the view only when the dropped unit is the one on display, because
        // ShowInfoExit skipped it while dragging.
        if (unitData == currentUnitDataInput)
        {
            ShowInfoExit(unitData);
        }
    }

    public override void SeletedCreateTips()
    {
        selectCell.Refresh(currentUnitDataInput);
        
        unitPanel.Clear();
        unitPanel.CreateTip(currentUnitDataInput, ShowDir.up);
        // Shifts the new tip 2000 units sideways; Delay disables its vertical layout and moves it
        // back after the end of the frame.
        unitPanel.transform.localPosition += new Vector3(2000, 0);

        StartCoroutine(Delay());
    }

    IEnumerator Delay()
    {
        // The subtraction must match the 2000 added in SeletedCreateTips, or the tip stays offset.
        unitPanel.vertical.enabled = false;
        yield return StaticTool.waitForEndOfFrame;

        unitPanel.transform.localPosition -= new Vector3(2000, 0);
        unitPanel.vertical.enabled = true;
    }

    /// <summary>
    /// Assigns every setting before calling OnInit, so OnInit sees this call's values rather than
    /// those of an earlier use of the panel.
    /// </summary>
    public virtual void Init(System.Func<UnitData, UnitData> selectFunc, System.Action<List<UnitData>> endCallback, UnityAction closeToPanel, UnityAction cancelToPanel, string tranlatedDes, int useTimes = 1, bool hasEqualUseTimes = true)
    {
        this.selectFunc = selectFunc;
        this.closeToPanel = closeToPanel;
        this.hasEqualUseTimes = hasEqualUseTimes;
        this.useTimes = useTimes;
        action = endCallback;
        this.cancelToPanel = cancelToPanel;
        this.des = tranlatedDes;

        OnInit();
    }

    public override void Over()
    {
        // Plays a spark at each slot holding an input unit before base.Over runs.
        foreach (UnitSelectSlot unitSeletedSlot in currentSlots)
        {
            if (unitSeletedSlot.unitDataInput != null)
            {
                Singleton<UIManager>.Instance().VFXUIEffect("UI_UnitChangeSpark", unitSeletedSlot.ve.transform.position, 2);
            }
        }

        base.Over();
    }
}
