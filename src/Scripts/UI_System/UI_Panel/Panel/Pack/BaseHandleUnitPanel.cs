/*
 * Drives a selection panel where the player picks units, which are marked on the ship and in the
 * inventory, and then confirms or cancels the choice. Show subscribes to pointer, drag and
 * inventory events, and Hide unsubscribes from them. Hovering a unit runs OnHoverCheck, which sets
 * the current input and output units and the slot colors through SetCheck. MarkOn places one mark
 * over each selected unit. Confirming hands selectInputLists to action, and Close then resets the
 * state, sets useTimes to 0 and hides the panel.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 基础处理单元面板
/// </summary>
public class BaseHandleUnitPanel : BasePanel
{
    /// <summary>
    /// 当前槽
    /// </summary>
    public List<UnitSelectSlot> currentSlots = new List<UnitSelectSlot>();

    /// <summary>
    /// 标注
    /// </summary>
    public List<GameObject> marks = new List<GameObject>();

    /// <summary>
    /// 用于模块的文本
    /// </summary>
    public TextMeshProUGUI text;

    /// <summary>
    /// 选择槽
    /// </summary>
    public List<UnitSelectSlot> selectSlots;

    /// <summary>
    /// 所选输入物品
    /// </summary>
    public List<UnitData> selectInputLists = new List<UnitData>();

    /// <summary>
    /// 所选输出物品
    /// </summary>
    public List<UnitData> selectOutputLists = new List<UnitData>();

    /// <summary>
    /// 输入物品
    /// </summary>
    public UnitData currentUnitDataInput;

    /// <summary>
    /// 输出物品
    /// </summary>
    public UnitData currentUnitDataOutput;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    protected Button closeButton;

    /// <summary>
    /// 确认按钮
    /// </summary>
    protected Button overButton;

    /// <summary>
    /// 可使用次数
    /// </summary>
    public int useTimes = 1;

    /// <summary>
    /// 选择方法
    /// </summary>
    protected Func<UnitData, UnitData> selectFunc;

    /// <summary>
    /// 事件方法
    /// </summary>
    protected Action<List<UnitData>> action;

    /// <summary>
    /// 检查
    /// </summary>
    private bool check = true;

    /// <summary>
    /// 不可用文本
    /// </summary>
    public TextMeshProUGUI unable;

    /// <summary>
    /// 信息区域
    /// </summary>
    public GameObject unitInfoArea;

    /// <summary>
    /// 描述
    /// </summary>
    protected string des;

    /// <summary>
    /// 关闭后的打开面板信息
    /// </summary>
    protected UnityAction closeToPanel;

    /// <summary>
    /// 取消后的打开面板信息
    /// </summary>
    protected UnityAction cancelToPanel;

    /// <summary>
    /// 是否要等数量一致才能用
    /// </summary>
    protected bool hasEqualUseTimes;

    /// <summary>
    /// 页面初始化
    /// </summary>
    protected void OnInit()
    {
        // Clears any earlier selection so it does not carry into this use; with useTimes 2 and
        // four selectSlots, slots 0 and 1 are initialised and shown, and slots 2 and 3 are hidden.
        currentSlots.Clear();
        selectInputLists.Clear();
        selectOutputLists.Clear();
        for (int i = 0; i < selectSlots.Count; i++)
        {
            if (i < useTimes)
            {
                selectSlots[i].Init(this);
                selectSlots[i].gameObject.SetActive(true);
                currentSlots.Add(selectSlots[i]);
            }
            else
            {
                selectSlots[i].gameObject.SetActive(false);
            }
        }

        // Starts in the "unable" state until a hover passes OnHoverCheck.
        unitInfoArea.gameObject.SetActive(false);
        unable.gameObject.SetActive(true);
    }

    /// <summary>
    /// 展示单元格信息
    /// </summary>
    /// <param name="unitData"></param>
    protected virtual void ShowInfo(UnitData unitData)
    {
        // Hover events are ignored during a drag, so the current input and output units stay as
        // they were.
        if (Singleton<DragManager>.Instance().isDragging)
        {
            return;
        }
        ShowInfoCheck(unitData);
    }

    /// <summary>
    /// 展示单元格信息检查
    /// </summary>
    /// <param name="unitData"></param>
    protected void ShowInfoCheck(UnitData unitData)
    {
        if (!OnHoverCheck(unitData))
        {
            return;
        }
        // Tips are built only when the hovered unit passes the check.
        SeletedCreateTips();
    }

    /// <summary>
    /// 单元格信息退出
    /// </summary>
    /// <param name="unitData"></param>
    protected virtual void ShowInfoExit(UnitData unitData)
    {

    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="dragObject">传递对象</param>
    /// <param name="unitData">传递单元数据</param>
    protected virtual void DragEnd(object dragObject, UnitData unitData)
    {
        if (ShipRefitController.shipRefitController != null)
        {
            // Re-selects the ship's unit controllers one frame after the drag ends.
            Singleton<UIControllerManager>.Instance().SelectShipUnitNextFrame(ShipRefitController.shipRefitController.shipUnitControllers);
        }
    }

    /// <summary>
    /// 选中生成提示
    /// </summary>
    public virtual void SeletedCreateTips()
    {

    }

    /// <summary>
    /// 悬浮检查
    /// </summary>
    /// <param name="unitData"></param>
    /// <returns></returns>
    protected bool OnHoverCheck(UnitData unitData)
    {
        // A null hover clears the info and shows the unable state.
        if (unitData == null)
        {
            ClearInfo();
            return false;
        }
        if (selectFunc != null)
        {
            // selectFunc maps the hovered unit to its result, and a null result means this unit
            // cannot be used.
            currentUnitDataOutput = selectFunc(unitData);
            if (currentUnitDataOutput == null)
            {
                ClearInfo();
                return false;
            }
            currentUnitDataInput = unitData;
            SetCheck(true);
        }
        else
        {
            // Without a selectFunc, input and output are the same unit.
            currentUnitDataInput = unitData;
            currentUnitDataOutput = unitData;
            SetCheck(true);
        }
        return true;
    }

    /// <summary>
    /// 清除信息
    /// </summary>
    protected void ClearInfo()
    {
        currentUnitDataInput = null;
        currentUnitDataOutput = null;
        SetCheck(false);
    }

    /// <summary>
    /// 显示时
    /// </summary>
    protected virtual void OnShow()
    {
        // Only the input is reset here; the output is left until the next hover or ClearInfo.
        currentUnitDataInput = null;
        text.text = des;
    }

    /// <summary>
    /// 唤醒时初始化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // These names must match the strings compared in OnClick.
        closeButton = GetController<Button>("CloseButton");
        overButton = GetController<Button>("OverButton");
    }

    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        base.Show();
        // Callers must set useTimes above 0 before Show, because Close leaves it at 0 and a later
        // Show would hide the panel at once.
        if (useTimes == 0)
        {
            Hide();
            return;
        }
        ClearMarks();
        // Each listener added here is removed in Hide with the same delegate.
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.pointEnter, ShowInfo);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.pointExit, ShowInfoExit);
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragEnd, DragEnd);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.refreshInventory, MarkOn);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.equiptUnit, MarkOn);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.inventoryPage, MarkOn);
        // Hides the other panels and leaves this one visible; ShowAllPanel in Hide reverses this.
        Singleton<UIManager>.Instance().HideAllPanel(this, this);
        OnShow();
        InventoryPanel inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        // Blocking on the bounty event panel happens only while the inventory panel is active in
        // the hierarchy.
        if (inventoryPanel.gameObject.activeInHierarchy)
        {
            inventoryPanel.bountyEventPanel.SignBlock(this);
        }
        if (ShipRefitController.shipRefitController != null)
        {
            Singleton<UIControllerManager>.Instance().SelectShipUnit(ShipRefitController.shipRefitController.shipUnitControllers);
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        ClearMarks();
        // Mirrors the six registrations made in Show.
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.pointEnter, ShowInfo);
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.pointExit, ShowInfoExit);
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragEnd, DragEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.refreshInventory, MarkOn);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.equiptUnit, MarkOn);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.inventoryPage, MarkOn);
        // Calls DragManager's drag-end with a null object whenever the panel hides.
        Singleton<DragManager>.Instance().OnDragEnd(null);
        // useTimes is 0 after Close, and also when Show bailed out early, so closeToPanel runs on
        // those paths.
        if (useTimes == 0 && closeToPanel != null)
        {
            closeToPanel();
        }
        Singleton<UIManager>.Instance().ShowAllPanel(this);
    }

    /// <summary>
    /// 清除标记
    /// </summary>
    private void ClearMarks()
    {
        // Entries that are already destroyed are skipped, and the list is emptied afterwards.
        foreach (GameObject go in marks)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        marks.Clear();
    }

    /// <summary>
    /// 摧毁
    /// </summary>
    private void OnDestroy()
    {
        ClearMarks();
    }

    /// <summary>
    /// 标记打开
    /// </summary>
    public void MarkOn()
    {
        // Hides every mark first, so GetMark can reuse them; afterwards only the units that are
        // still selected have a mark.
        foreach (GameObject go in marks)
        {
            if (go != null)
            {
                go.gameObject.SetActive(false);
            }
        }

        // With nothing selected, all marks stay hidden.
        if (selectInputLists.Count == 0)
        {
            return;
        }

        // For each equipped ship cell whose unit is selected, a mark is placed on that cell's
        // controller.
        foreach (ShipCell shipCell in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            if (selectInputLists.Contains(shipCell.unitData))
            {
                GetMark().transform.position = shipCell.shipUnitController.transform.position;
            }
        }
        // The inventory panel may be absent, and then only the ship marks are placed.
        InventoryPanel inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (inventoryPanel == null)
        {
            return;
        }

        foreach (ItemCell itemCell in inventoryPanel.cannonCells)
        {
            // Only visible cells get marks, so units on other inventory pages are left unmarked.
            if (itemCell.gameObject.activeSelf && selectInputLists.Contains(itemCell.itemUnit.unitData))
            {
                GetMark().transform.position = itemCell.transform.position;
            }
        }
        foreach (ItemCell itemCell in inventoryPanel.supportCells)
        {
            if (itemCell.gameObject.activeSelf && selectInputLists.Contains(itemCell.itemUnit.unitData))
            {
                GetMark().transform.position = itemCell.transform.position;
            }
        }
    }

    /// <summary>
    /// 获取标记
    /// </summary>
    /// <returns></returns>
    private GameObject GetMark()
    {
        // Returns the first live mark that is inactive and turns it back on, so the pool only
        // grows when every existing mark is in use.
        foreach (GameObject go in marks)
        {
            if (go == null)
            {
                continue;
            }

            if (!go.activeSelf)
            {
                go.SetActive(true);
                return go;
            }
        }
        // A new mark is loaded, added to the pool and placed under the System UI layer at unit
        // scale.
        GameObject mark = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.selectedMark);
        marks.Add(mark);
        mark.transform.SetParent(Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.System));
        mark.transform.localScale = Vector3.one;
        return mark;
    }

    /// <summary>
    /// 设置检查
    /// </summary>
    /// <param name="val"></param>
    public void SetCheck(bool val)
    {
        // true tints the current slots blue, shows the info area and hides the unable text; false
        // does the reverse in red.
        check = val;
        if (check)
        {
            foreach (UnitSelectSlot usc in currentSlots)
            {
                usc.ve.SetVector4("Color", RareColor.equiptBlue);
            }
            unitInfoArea.SetActive(true);
            unable.gameObject.SetActive(false);
        }
        else
        {
            foreach (UnitSelectSlot usc in currentSlots)
            {
                usc.ve.SetVector4("Color", RareColor.equiptRed);
            }
            unitInfoArea.SetActive(false);
            unable.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 检查确认按钮
    /// </summary>
    protected void CheckOverButton()
    {
        // With hasEqualUseTimes and useTimes 3, two selections leave the button disabled and three
        // enable it. Without hasEqualUseTimes, any count above 0 enables it.
        if (selectInputLists.Count == useTimes && hasEqualUseTimes)
        {
            overButton.interactable = true;
        }
        else if (selectInputLists.Count > 0 && !hasEqualUseTimes)
        {
            overButton.interactable = true;
        }
        else
        {
            overButton.interactable = false;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected virtual void Update()
    {
        // The confirm button state is recomputed every frame from the selection count.
        CheckOverButton();
    }

    /// <summary>
    /// 处理按钮事件
    /// </summary>
    /// <param name="btnName"></param>
    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            // Closing asks for confirmation first, and Cancel runs only from the dialog's confirm
            // callback.
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
            {
                panel.Init(LeanLocalization.GetTranslationText("BaseHandleUnitPanel/CheckCancel"), () =>
                {
                    Cancel();
                });
            }, false);
        }
        else if (btnName == "OverButton")
        {
            Over();
        }
    }

    /// <summary>
    /// 确认后执行
    /// </summary>
    public virtual void Over()
    {
        // action receives the live selectInputLists, which Close clears right after.
        if (action != null)
        {
            action(selectInputLists);
        }
        // Raised before Close, so MarkOn is still subscribed and runs with the selection still
        // filled; Close then destroys the marks.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
        Close();
    }

    /// <summary>
    /// 取消后执行
    /// </summary>
    protected virtual void Cancel()
    {
        // cancelToPanel runs first, and Close's Hide then also runs closeToPanel if it is set.
        if (cancelToPanel != null)
        {
            cancelToPanel();
        }
        Close();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public virtual void Close()
    {
        // Resets the hover state, the selections, the callbacks and useTimes, so the next opener
        // must set them all up again before Show.
        ClearInfo();
        selectInputLists.Clear();
        selectOutputLists.Clear();
        selectFunc = null;
        action = null;
        // Setting useTimes to 0 before Hide is what makes Hide call closeToPanel.
        useTimes = 0;
        Hide();
    }
}
