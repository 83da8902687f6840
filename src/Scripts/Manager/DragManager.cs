/*
 * Tracks one drag at a time for the inventory and ship-unit UI. The first OnDragBegin loads a drag
 * image under the System UI layer and sets isDragging. OnDragging or OnExchangeDragging then moves
 * that image to the mouse. OnDragEnd plays the end sound, destroys the image and clears the flag.
 * The ItemCell, ShipCell and ItemUnit overloads wrap these calls and raise dragBegin or dragEnd on
 * the EventCenter with the unit and its data. Init hooks UpdateTime into LateUpdate, and
 * CancelSelectAndRemoved unwinds any pending drag, exchange preview, hovered equipped unit or
 * power drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// 拖拽管理者
/// </summary>
public class DragManager : Singleton<DragManager>
{
    /// <summary>
    /// 拖拽图片
    /// </summary>
    public Image dragImage;

    /// <summary>
    /// 是否正在拖拽
    /// </summary>
    public bool isDragging;

    /// <summary>
    /// 当前time
    /// </summary>
    public float dragTime;

    /// <summary>
    /// 开始拖拽音效
    /// </summary>
    private void DragStartAudio()
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Start");
    }

    /// <summary>
    /// 拖拽结束音效
    /// </summary>
    private void DragEndAudio()
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_End");
    }

    /// <summary>
    /// 初始化拖拽管理者
    /// </summary>
    public void Init()
    {
        // UpdateTime runs in LateUpdate only after Init has been called; without it dragTime never
        // advances and the image is never hidden or shown by device.
        Singleton<MonoManager>.Instance().AddLateUpdateListener(UpdateTime);
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        // Resets the drag state without the end sound or the dragEnd event; the image is only
        // deactivated, not destroyed, so dragImage stays non-null and OnDragBegin refuses to start
        // until OnDragEnd destroys it.
        isDragging = false;
        dragTime = 0;
        if (dragImage != null)
        {
            dragImage.gameObject.SetActive(false);
        }
        // Also forgets the static dragging cells that CancelSelectAndRemoved and
        // ChangeUnitPanel.Update read.
        ShipUnitVisual.draggingShipCell = null;
        ItemCell.draggingItemCell = null;
    }

    /// <summary>
    /// 更新拖拽时间
    /// </summary>
    private void UpdateTime()
    {
        if (isDragging)
        {
            // Accumulates seconds while a drag is active, e.g. three frames of 0.016 s give 0.048;
            // it returns to 0 on the first LateUpdate after isDragging turns false.
            dragTime += Time.deltaTime;
            // 手柄或触屏状态下隐藏拖拽的图片
            if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad || Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            {
                if (dragImage != null)
                {
                    dragImage.gameObject.SetActive(false);
                }
            }
            else
            {
                // With any other last device the image is re-activated every frame, undoing an
                // earlier hide for gamepad or touch.
                if (dragImage != null)
                {
                    dragImage.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            dragTime = 0;
        }
    }

    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="baseEventData"></param>
    /// <param name="itemCell"></param>
    /// <returns></returns>
    public bool OnDragBegin(BaseEventData baseEventData, ItemCell itemCell)
    {
        // Only a drag that actually starts here, with no image yet and no drag running, gets the
        // sound and event; a refused start returns false with no side effects.
        if (OnDragBegin(baseEventData))
        {
            // An empty cell still starts the drag and returns true, but plays no sound and raises
            // no dragBegin.
            if (itemCell.itemUnit.unitData.GetData() != null)
            {
                DragStartAudio();
                // The sender is the ItemUnit rather than the cell, the same sender
                // OnDragEnd(ItemUnit) uses for dragEnd.
                Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragBegin, itemCell.itemUnit, itemCell.itemUnit.unitData);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="baseEventData"></param>
    /// <param name="shipCell"></param>
    /// <returns></returns>
    public bool OnDragBegin(BaseEventData baseEventData, ShipCell shipCell)
    {
        if (OnDragBegin(baseEventData))
        {
            if (shipCell.unitData.GetData() != null)
            {
                DragStartAudio();
                // Unlike the item overload, the cell itself is the sender.
                Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragBegin, shipCell, shipCell.unitData);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="baseEventData"></param>
    /// <returns></returns>
    public bool OnDragBegin(BaseEventData baseEventData)
    {
        // Both checks must pass: an existing image, for example one left inactive by Clear, or a
        // running drag makes this return false.
        if (dragImage == null)
        {
            if (!isDragging)
            {
                // The loaded prefab must carry an Image component; it is placed at the System
                // layer's origin with unit scale until OnDragging moves it.
                dragImage = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.dragImage).GetComponent<Image>();
                dragImage.transform.SetParent(Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.System));
                dragImage.transform.localPosition = Vector3.zero;
                dragImage.transform.localScale = Vector3.one;
                dragImage.name = "DragImage";
                isDragging = true;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 拖拽过程中
    /// </summary>
    /// <param name="baseEventData"></param>
    /// <returns></returns>
    public bool OnDragging(BaseEventData baseEventData)
    {
        // Does nothing until OnDragBegin has created the image, and sets isDragging again on each
        // call.
        if (dragImage != null)
        {
            isDragging = true;
            // The mouse pixel position is turned into world space by the UI camera and z is forced
            // to 0, so the image follows the pointer on the canvas plane.
            Vector3 screenPosition = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            dragImage.transform.position = new Vector3(screenPosition.x, screenPosition.y, 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 交换拖拽过程中
    /// </summary>
    /// <param name="baseEventData"></param>
    /// <returns></returns>
    public bool OnExchangeDragging(BaseEventData baseEventData)
    {
        if (dragImage != null)
        {
            isDragging = true;
            Vector3 screenPosition = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            dragImage.transform.position = new Vector3(screenPosition.x, screenPosition.y, 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="baseEventData"></param>
    /// <param name="itemUnit"></param>
    public void OnDragEnd(BaseEventData baseEventData, ItemUnit itemUnit)
    {
        OnDragEnd(baseEventData);
        // dragEnd is raised even when no image existed, and listeners receive it after isDragging
        // is already false.
        Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragEnd, itemUnit, itemUnit.unitData);
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="baseEventData"></param>
    /// <param name="shipCell"></param>
    public void OnDragEnd(BaseEventData baseEventData, ShipCell shipCell)
    {
        OnDragEnd(baseEventData);
        Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragEnd, shipCell, shipCell.unitData);
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="baseEventData"></param>
    public void OnDragEnd(BaseEventData baseEventData)
    {
        // The end sound plays only when an image was present, so a repeated call just clears the
        // flag.
        isDragging = false;
        if (dragImage != null)
        {
            DragEndAudio();
            Singleton<MonoManager>.Instance().Destroy(dragImage.gameObject);
            dragImage = null;
        }
    }

    /// <summary>
    /// 取消选择和移除
    /// </summary>
    public void CancelSelectAndRemoved()
    {
        // 如果正在交换预览，结束预览并清除
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            // The teleport preview is finished and cleared only when the player ship is the
            // exchange controller type.
            if (Singleton<BattleManager>.Instance().playerShip is PlayerExchangeShipController)
            {
                ((PlayerExchangeShipController)Singleton<BattleManager>.Instance().playerShip).TeleportPreviewOver();
                ((PlayerExchangeShipController)Singleton<BattleManager>.Instance().playerShip).TeleportClear();
            }
        }
        // 如果没取消拖拽直接退出船改页面，停止拖拽
        if (ShipUnitVisual.draggingShipCell != null)
        {
            ShipCell shipCell = ShipUnitVisual.targetShipCell;
            ShipUnitVisual.targetShipCell = null; // 如果直接退出船甲改造页面，cell会被销毁
            // The visual's own OnEndDrag runs with a null event, so its usual cleanup happens
            // while targetShipCell is null.
            ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(null);
            ShipUnitVisual.targetShipCell = shipCell; // 变回来，虽然drop进入库存会取消拖拽视情况可能执行无意义
        }
        // 如果没取消拖拽直接退出库存，停止拖拽
        else if (ItemCell.draggingItemCell != null)
        {
            ShipCell shipCell = ShipUnitVisual.targetShipCell;
            ShipUnitVisual.targetShipCell = null; // 如果直接退出库存，cell会被销毁
            // A bare PointerEventData with no event system is built because ItemCell.OnDragEnd
            // needs one and no real pointer event exists here.
            ItemCell.draggingItemCell.OnDragEnd(new PointerEventData(null));
            ShipUnitVisual.targetShipCell = shipCell; // 变回来，虽然drop进入库存会取消拖拽视情况可能执行无意义
        }
        // 如果鼠标悬停着已装备的任何单元，卸下装备
        else if (ShipUnitVisual.targetShipCell != null && ShipUnitVisual.targetShipCell.shipUnitController != null && !Singleton<BattleManager>.Instance().inBattle)
        {
            // Reached only when nothing is being dragged and outside battle: the unit data goes
            // back to the items through ItemManager.ToItem, the held cell is emptied and the ship
            // tips panel hidden.
            ShipCell logShipCell = ShipUnitVisual.targetShipCell;
            Singleton<ItemManager>.Instance().ToItem(ShipUnitVisual.targetShipCell.unitData);
            logShipCell.EquipShipUnit(null);
            Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
        }
        // 如果正在拖拽技能，重置拖拽状态
        if (PowerController.draggingPowerController != null)
        {
            // The status is set before OnEndDrag, and the button is read first so it can be
            // reselected one frame later through a coroutine on MonoManager.
            PowerController.dragStatus = DragStatus.notDragging;
            ButtonExtension selectObject = PowerController.draggingPowerController.buttonExtension;
            PowerController.draggingPowerController.OnEndDrag();
            Singleton<MonoManager>.Instance().StartCoroutine(Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(selectObject));
        }
    }
}
