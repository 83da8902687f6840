/*
 * Drives a unit-change step where chosen inputs and their results sit at matching indexes of
 * selectInputLists and selectOutputLists. The current pair is shown in selectCell and changedCell
 * with one tip panel each. Hover exit and drag end fall back to the hovered pair or the last one.
 * During a drag, Update restores the display from DragManager's static dragging cells. Init stores
 * the callbacks and clears overAction, so overAction must be set afterwards; Over calls it,
 * rewrites each input unit into its output, plays effects and then runs the base Over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 改变单元信息面板
/// </summary>
public class ChangeUnitPanel : BaseHandleUnitPanel
{
    /// <summary>
    /// 改变单元的GameObject
    /// </summary>
    public GameObject changeUnit;

    /// <summary>
    /// 原单元面板
    /// </summary>
    public ItemTipsPanel unitPanel;

    /// <summary>
    /// 改变后的单元面板
    /// </summary>
    public ItemTipsPanel changePanel;

    /// <summary>
    /// 选中后的格子
    /// </summary>
    public ItemCell selectCell;
    /// <summary>
    /// 改变后的格子
    /// </summary>
    public ItemCell changedCell;

    /// <summary>
    /// 成功时执行的方法
    /// </summary>
    public Action<List<UnitData>, List<UnitData>, List<UnitSelectSlot>> overAction;

    /// <summary>
    /// 单元格信息退出
    /// </summary>
    /// <param name="unitData"></param>
    protected override void ShowInfoExit(UnitData unitData)
    {
        // While a drag is running the shown info is kept; DragEnd calls this again once the drag
        // has stopped.
        if (Singleton<DragManager>.Instance().isDragging)
        {
            return;
        }
        // 退出有两种情况，鼠标悬停在输入的格子或者输出的格子上
        if (selectInputLists.Count > 0)
        {
            // Defaults to the last selected pair, but an exited unit found among the inputs shows
            // its own pair. E.g. inputs [A, B, C]: exiting B shows B and its output, exiting D
            // shows C.
            int index = selectInputLists.Count - 1;
            if (selectInputLists.Contains(unitData))
            {
                index = selectInputLists.IndexOf(unitData);
            }
            currentUnitDataInput = selectInputLists[index];
            // The same index is read from the output list, so both lists must stay equal in length
            // and order.
            currentUnitDataOutput = selectOutputLists[index];
            SetCheck(true);
            // Tips are rebuilt only when the shown input changes, avoiding a rebuild and the
            // one-frame offset done in SeletedCreateTips.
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

    /// <summary>
    /// 更新
    /// </summary>
    protected override void Update()
    {
        base.Update();
        // 如果是拖拽时丢失了单元指引，查找当前拖拽的，如果找到，执行对单元的悬浮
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

    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="dragObject">传递对象</param>
    /// <param name="unitData">传递单元数据</param>
    protected override void DragEnd(object dragObject, UnitData unitData)
    {
        // When reached from DragManager's typed OnDragEnd, isDragging is already false, so the
        // ShowInfoExit below does not return early.
        base.DragEnd(dragObject, unitData);
        // 解决有时候拖拽结束后显示数据没有退出的问题
        if (unitData == currentUnitDataInput)
        {
            ShowInfoExit(unitData);
        }
    }

    /// <summary>
    /// 选中生成提示
    /// </summary>
    public override void SeletedCreateTips()
    {
        selectCell.Refresh(currentUnitDataInput);
        changedCell.Refresh(currentUnitDataOutput);
        unitPanel.Clear();
        unitPanel.CreateTip(currentUnitDataInput, ShowDir.up);
        changePanel.Clear();
        changePanel.CreateTip(currentUnitDataOutput, ShowDir.up);
        // Both tips are shifted 2000 units on x while their content is built, and Delay shifts
        // them back by the same amount, e.g. x 150 becomes 2150 for a frame and returns to 150.
        unitPanel.transform.localPosition += new Vector3(2000, 0, 0);
        changePanel.transform.localPosition += new Vector3(2000, 0, 0);
        StartCoroutine(Delay());
    }

    /// <summary>
    /// 延迟协程
    /// </summary>
    /// <returns></returns>
    IEnumerator Delay()
    {
        // Each tip's vertical component stays disabled until the end of the frame and is
        // re-enabled only after the panels are back in place.
        unitPanel.vertical.enabled = false;
        changePanel.vertical.enabled = false;
        yield return StaticTool.waitForEndOfFrame;
        unitPanel.transform.localPosition -= new Vector3(2000, 0, 0);
        changePanel.transform.localPosition -= new Vector3(2000, 0, 0);
        unitPanel.vertical.enabled = true;
        changePanel.vertical.enabled = true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="selectFunc"></param>
    /// <param name="closeToPanel"></param>
    /// <param name="cancelToPanel"></param>
    /// <param name="tranlatedDes"></param>
    /// <param name="useTimes"></param>
    /// <param name="hasEqualUseTimes"></param>
    public virtual void Init(Func<UnitData, UnitData> selectFunc, UnityAction closeToPanel, UnityAction cancelToPanel, string tranlatedDes, int useTimes = 1, bool hasEqualUseTimes = false)
    {
        this.selectFunc = selectFunc;
        this.closeToPanel = closeToPanel;
        this.useTimes = useTimes;
        this.cancelToPanel = cancelToPanel;
        this.hasEqualUseTimes = hasEqualUseTimes;
        // Any earlier overAction is dropped, so one assigned before Init never runs in Over.
        overAction = null;
        des = tranlatedDes;
        OnInit();
    }

    /// <summary>
    /// 确认后执行
    /// </summary>
    public override void Over()
    {
        if (overAction != null)
        {
            // overAction receives the lists before the units are refreshed below.
            overAction(selectInputLists, selectOutputLists, currentSlots);
        }
        for (int i = 0; i < selectInputLists.Count; i++)
        {
            // Reads both lists with the same i, relying on the output list being at least as long
            // as the input list.
            UnitData.RefreshPlayerUnit(selectInputLists[i], selectOutputLists[i]);
        }
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Slot/Slot_Reform");
        foreach (UnitSelectSlot itemSelectSlot in currentSlots)
        {
            // The spark plays only at slots that hold an input.
            if (itemSelectSlot.unitDataInput != null)
            {
                Singleton<UIManager>.Instance().VFXUIEffect("UI_UnitChangeSpark", itemSelectSlot.ve.transform.position, 2f);
            }
        }
        base.Over();
    }
}
