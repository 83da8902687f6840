/*
 * Displays one ship unit (its model, short name, upgrade mark, power text and power slots) and
 * turns hover, click and drag input on it into equip or exchange actions. The static
 * draggingShipCell and targetShipCell are shared by every instance. A drag start stores the source
 * cell, and pointer enter, selection or click stores the destination. The end of the drag reads
 * both before draggingShipCell is cleared. InitShipUnitVisual must run first because it sets
 * shipUnitController, which almost every member reads. Awake installs the refit drop behaviour,
 * InitExchange swaps in exchange delegates, and OnDestroy removes the listeners that the Init
 * methods add.
 */
using DG.Tweening;
using Lean.Localization;
using System;
using System.Collections.Generic;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.VFX;
using Utils;

public class ShipUnitVisual : MonoBehaviour
{
    public ShipUnitController shipUnitController;
    public TextMeshProUGUI shipName;
    public TextMeshProUGUI powerText;
    public TextMeshProUGUI special_cannon, special_support;
    public TextMeshProUGUI message;
    public ButtonExtension buttonExtension;
    public EventTrigger eventDragTrigger;
    public CanvasGroup canvasGroup;
    public List<ShipUnitSlotVisual> slots = new List<ShipUnitSlotVisual>();
    public Transform ExhibitContent;
    public SpriteRenderer slotBase;
    public Transform slotsTransform;
    public EmptyRaycast raycastImage;
    public Transform[] positions;
    public ShipUnitMod shipUnitMod;
    public bool isPlayer;
    /// <summary>
    /// Shared by all instances: the cell whose unit is being dragged, or null. Update compares it
    /// with this unit's cell so only the owning instance drives the drag.
    /// </summary>
    public static ShipCell draggingShipCell;
    /// <summary>
    /// Shared drop destination. Set on pointer enter, selection or click. Exit and deselect clear
    /// it only while it still points at this unit's cell, so a newer value written by another unit
    /// survives.
    /// </summary>
    public static ShipCell targetShipCell;
    /// <summary>
    /// Stored when a drag starts, passed to OnDrag every frame, and reset to null when the drag
    /// ends.
    /// </summary>
    private BaseEventData eventData;
    private ShipBaseController shipController;
    private DataShipUnit dataShipUnit;
    /// <summary>
    /// Stays null outside exchange mode, so OnBeginDrag goes straight to DragManager. When set,
    /// returning false vetoes the drag.
    /// </summary>
    private Func<bool> localBeginDragAction;
    /// <summary>
    /// Awake sets this to the refit swap, and InitExchange replaces it with the exchange version.
    /// </summary>
    private Action localDragEndAction;//equip
    private Action localPointEnterAction;//exchange
    private Action localPointExitAction;//exchange
    /// <summary>
    /// Holds the VFX colour saved on pointer enter so that pointer exit can restore it. After each
    /// exit it is reset to equiptBlue.
    /// </summary>
    private Color enterColor = RareColor.equiptBlue;
    /// <summary>
    /// Only InitShipUnitVisual sets this. It keeps non-player visuals out of the global dragBegin
    /// and dragEnd highlight.
    /// </summary>
    private bool playerflag = false;
    /// <summary>
    /// Lets OnUpdataShow rewrite the power text only while the hover display is showing.
    /// </summary>
    private bool hovering = false;
    public string hoverSound = "Button/Button_Hover_5";

    public Image starMark;
    public Sprite mark_cannon_1;
    public Sprite mark_cannon_2;
    public Sprite mark_support_1;
    public Sprite mark_support_2;

    /// <summary>
    /// Caches the controller, the ship controller and the unit data, then rebuilds the label,
    /// model, slots and mark. The model is destroyed and reloaded on every call.
    /// </summary>
    public void RefreshShipUnitVisual(ShipUnitController shipUnitController, bool isPlayer)
    {
        this.shipUnitController = shipUnitController;
        shipController = shipUnitController.shipController;
        this.isPlayer = isPlayer;
        dataShipUnit = shipUnitController.unitData.GetData();

        // The label is filled only for sprites whose path holds one of these four markers, and
        // then only when the translation has at least two characters, e.g. "ABCD" gives "AB". A
        // matching sprite with a shorter name keeps the old text, and any other sprite clears the
        // text.
        if (dataShipUnit.SpritePath.Contains("cannon_1st") || dataShipUnit.SpritePath.Contains("cannon_2nd") || dataShipUnit.SpritePath.Contains("device_1st") || dataShipUnit.SpritePath.Contains("device_2nd"))
        {
            if (LeanLocalization.GetTranslationText(dataShipUnit.Name).Length >= 2)
            {
                shipName.text = LeanLocalization.GetTranslationText(dataShipUnit.Name)?[0..2];
            }
        }
        else shipName.text="";
        shipName.color = RareColor.GetColorByRare(dataShipUnit.Rare);
        SetMod();
        RefreshSlots();
        RefreshUpgradeMark();
    }

    /// <summary>
    /// Picks the mark from level and type. Lv 1 uses the _1 sprites and any other level uses _2.
    /// Type 1 uses the cannon sprites and any other type uses support. For example, Lv 3 and Type 2
    /// gives mark_support_2. It is also a listener for upgradeShowMarkChange, so changing the
    /// setting updates existing units.
    /// </summary>
    private void RefreshUpgradeMark()
    {
        var unit = shipUnitController.unitData.GetData();
        if (unit.Lv == 1)
        {
            if (unit.Type == 1)
            {
                starMark.sprite = mark_cannon_1;
            }
            else
            {
                starMark.sprite = mark_support_1;
            }
        }
        else
        {
            if (unit.Type == 1)
            {
                starMark.sprite = mark_cannon_2;
            }
            else
            {
                starMark.sprite = mark_support_2;
            }
        }
        // Visibility and tint follow the global setting, and the tint uses the same type split as
        // the sprite.
        if (Define.systemValue.showUnitColorMark)
        {
            starMark.gameObject.SetActive(true);
            if (unit.Type == 1)
            {
                starMark.color = RareColor.cannonColor;
            }
            else
            {
                starMark.color = RareColor.supportColor;
            }
        }
        else
            starMark.gameObject.SetActive(false);
    }

    /// <summary>
    /// Setting the default here, before any Init call, means units that never enter exchange mode
    /// swap equipment on drop.
    /// </summary>
    private void Awake()
    {
        localDragEndAction = DragEndActionRefit;
    }

    /// <summary>
    /// The listeners and select hooks added here are matched by removals in OnDestroy, except the
    /// ButtonExtension hooks, which live on the button itself.
    /// </summary>
    public void InitShipUnitVisual(ShipUnitController shipUnitController, bool isPlayer = true)
    {
        RefreshShipUnitVisual(shipUnitController, isPlayer);
        playerflag = isPlayer;
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragBegin, OnDragBegin);
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragEnd, OnDragEnd);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.upgradeShowMarkChange, RefreshUpgradeMark);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.afterUpdatePowerShow, OnUpdataShow);
        buttonExtension.AddOnSelect(OnSelecting);
        buttonExtension.AddOnDeselect(OnDeselecting);
    }

    /// <summary>
    /// Adds click handling and drag triggers, and routes every drag hook through the
    /// PlayerExchangeShipController casts. This requires shipController to be that type.
    /// </summary>
    public void InitExchange()
    {
        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, OnClick);
        UtilsClass.SetEventTrigger(EventTriggerType.BeginDrag, eventDragTrigger, OnBeginDrag);
        UtilsClass.SetEventTrigger(EventTriggerType.EndDrag, eventDragTrigger, OnEndDrag);
        localBeginDragAction = DragBeginActionExchange;
        localDragEndAction = DragEndActionExchange;
        localPointEnterAction = PointEnterActionExchange;
        localPointExitAction = PointExitActionExchange;
        // A visual created while an exchange drag from another cell is in progress shows its
        // highlight straight away. Otherwise the highlight starts hidden.
        if (draggingShipCell is not null && Singleton<PreviewManager>.Instance().isExchanging && draggingShipCell != shipUnitController.shipCell)
        {
            ve.gameObject.SetActive(true);
            return;
        }
        ve.gameObject.SetActive(false);

    }

    /// <summary>
    /// OnDeselecting runs first so targetShipCell stops pointing at this cell and the tips panel
    /// closes.
    /// </summary>
    private void OnDestroy()
    {
        OnDeselecting();
        // Releases the shared drag if this unit owned it, so later clicks do not try to end a drag
        // on a destroyed visual.
        if (shipUnitController != null && draggingShipCell == shipUnitController.shipCell)
        {
            draggingShipCell = null;
        }
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragBegin, OnDragBegin);
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragEnd, OnDragEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.upgradeShowMarkChange, RefreshUpgradeMark);
        Singleton<EventCenter>.Instance().RemoveEventListener<ButtonExtension>(EventName.buttonClick, OnClick);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.afterUpdatePowerShow, OnUpdataShow);
        UIManager.Instance().input.actions["Cancel"].performed -= RemoveThis;
    }

    /// <summary>
    /// Enables click-to-pick input, and the Cancel action is routed to RemoveThis. Both are undone
    /// in OnDestroy.
    /// </summary>
    public void InitClick()
    {
        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, OnClick);
        UIManager.Instance().input.actions["Cancel"].performed += RemoveThis;
    }

    /// <summary>
    /// The click is broadcast to every listening visual, and each one checks the target itself.
    /// </summary>
    public void OnClick(ButtonExtension target)
    {
        if (target == buttonExtension)
        {
            // With nothing in hand, a click on this unit picks it up as a drag.
            if (draggingShipCell == null && ItemCell.draggingItemCell == null)//当前没有装备在拖
            {
                OnBeginDrag(new BaseEventData(EventSystem.current));
            }else
            {
                // Otherwise this cell becomes the drop target before the held ship unit or item
                // ends its drag, so the drop lands here.
                targetShipCell = shipUnitController.shipCell;
                if (draggingShipCell != null && draggingShipCell.shipUnitController != null)
                {
                    draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(new BaseEventData(EventSystem.current));
                }
                if (ItemCell.draggingItemCell!=null)
                {
                    ItemCell.draggingItemCell.OnDragEnd(new BaseEventData(EventSystem.current));

                }
            }
        }
        else if (draggingShipCell == shipUnitController.shipCell && target.tag != "UnitClick")
        {
            draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(new BaseEventData(EventSystem.current));
        }
    }
    /// <summary>
    /// Uses the data's ModPath when one is given, otherwise the base model with the unit's sprite.
    /// </summary>
    public void SetMod()
    {
        if (!string.IsNullOrEmpty(shipUnitController.unitData.GetData().ModPath))
        {
            SetMod(shipUnitController.unitData.GetData().ModPath, shipUnitController.shipCell.shadowDir);
        }
        else
        {
            SetMod(shipUnitController.shipCell.shadowDir);
        }
        if (isPlayer)
        {
            // The x scale acts as a flag. Once the slots are mirrored to -1, later refreshes
            // return here so the labels are not flipped back, e.g. a name at x = 0.2 moves to -0.2
            // only once.
            if (slotsTransform.localScale.x == -1)
            {
                return;
            }
            slotsTransform.localScale = UtilsClass.oneXnega;
            shipName.transform.localPosition = new Vector3(-shipName.transform.localPosition.x, shipName.transform.localPosition.y, shipName.transform.localPosition.z);
            powerText.transform.localPosition = new Vector3(-powerText.transform.localPosition.x, powerText.transform.localPosition.y, powerText.transform.localPosition.z);
        }
    }

    public void SetMod(string modPath, ShadowDir shadowDir)
    {
        // DestroyImmediate removes the old model at once, so it is no longer among the children
        // when the new model is placed first.
        if (shipUnitMod != null)
            DestroyImmediate(shipUnitMod.gameObject);
        GameObject go = ResourcesManager.Instance().Load<GameObject>(FilePath.unitMod + modPath);
        if (go == null)
        {
            DebugLog.LogError("ModPath is null :" + dataShipUnit.ID.ToString());
        }
        shipUnitMod = go.GetComponent<ShipUnitMod>();
        shipUnitMod.OnInit(shipUnitController, shadowDir);
        shipUnitMod.transform.SetParent(canvasGroup.transform);
        shipUnitMod.transform.localPosition = Vector3.zero;
        // Puts the model first among the canvas group's children, ahead of the labels and slots.
        shipUnitMod.transform.SetAsFirstSibling();
    }

    public void SetMod(ShadowDir shadowDir)
    {
        if (shipUnitMod != null)
            DestroyImmediate(shipUnitMod.gameObject);
        shipUnitMod = ResourcesManager.Instance().Load<GameObject>(FilePath.unitMod + "BaseMod").GetComponent<ShipUnitMod>();
        // The base model gets the unit's sprite, and its first shadow reuses the same sprite.
        shipUnitMod.spriteRenderers[0].sprite = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteUnits + shipUnitController.unitData.GetData().SpritePath);
        shipUnitMod.shadows[0].sprite = shipUnitMod.spriteRenderers[0].sprite;
        shipUnitMod.OnInit(shipUnitController, shadowDir);
        shipUnitMod.transform.SetParent(canvasGroup.transform);
        shipUnitMod.transform.localPosition = Vector3.zero;
        shipUnitMod.transform.SetAsFirstSibling();
    }
    /// <summary>
    /// Reuses existing slot visuals by index, and visuals past the data count get Refresh(null). It
    /// then creates visuals for the remaining data slots. For example, 2 visuals and 3 slots
    /// refresh two and create one, while 4 visuals and 3 slots blank the fourth. The list never
    /// shrinks.
    /// </summary>
    public void RefreshSlots()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (i < shipUnitController.unitSlots.Count)
            {
                slots[i].Refresh(shipUnitController.unitSlots[i]);
            }
            else
            {
                slots[i].Refresh(null);
            }
        }
        //如果列表不够，使用对象池添加新的
        for (int i = slots.Count; i < shipUnitController.unitSlots.Count; i++)
        {
            GameObject go = ResourcesManager.Instance().Load<GameObject>(FilePath.shipUnitSlotResources);
            go.transform.SetParent(slotBase.transform);
            ShipUnitSlotVisual shipUnitSlotVisual = go.GetComponent<ShipUnitSlotVisual>();
            shipUnitSlotVisual.Init(shipUnitController.unitSlots[i], this);
            slots.Add(shipUnitSlotVisual);
        }
        // Listeners are told about the new slot list before layout runs.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshSlotVisual, shipUnitController.unitSlots);
        RefreshSlotsPostion();
    }
    /// <summary>
    /// Lays out the slot visuals taken from unitSlots[i].slotVisual, not from the slots list.
    /// </summary>
    public void RefreshSlotsPostion()
    {
        if (shipUnitController.unitSlots.Count == 0)
        {
            // With no slots, the background sprite is swapped only if one is already assigned, and
            // the background is shown only when the data declares power slots.
            if (slotBase.sprite != null)
            {
                if (shipUnitController.unitData.GetData().PowerSlot.Length == 0)
                    slotBase.sprite = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "alpha");
                else
                    slotBase.sprite = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "slot_background");
            }

            if (shipUnitController.unitData.GetData().PowerSlot.Length != 0)
            {
                slotBase.enabled = true;
            }
            else
            {
                slotBase.enabled = false;
            }
        }
        else
        {
            slotBase.enabled = true;
            float backgroundWidth = .15f;
            float backgroundHeight = .13f;
            List<ShipUnitSlotVisual> collection = new List<ShipUnitSlotVisual>();
            foreach (var i in shipUnitController.unitSlots)
            {
                collection.Add(i.slotVisual);
            }
            // Keeps the total height constant: 0.13 * 6 / count, so 3 slots give 0.26 each and 6
            // slots give 0.13.
            var size = new Vector2(backgroundWidth, backgroundHeight * 6 / collection.Count);
            slotBase.sprite = ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "slot" + collection.Count + "_empty");
            for (int i = 0; i < collection.Count; i++)
            {
                // positions[count - 1] holds the layout for that count and needs at least count
                // children. The sprite name follows the same count, e.g. "slot3_empty".
                collection[i].transform.localPosition = positions[collection.Count - 1].GetChild(i).localPosition;
                collection[i].background.size = size;
            }
        }
    }

    /// <summary>
    /// Highlights the model and shows total power, coloured by side, for powerable player or enemy
    /// units. It then opens the tips panel and highlights this row during the player's turn.
    /// </summary>
    public void ShowSkillHover(bool withTips = true)
    {
        if (shipUnitController == null)
            return;

        shipUnitMod.HoverOn();
        if (shipUnitController.powerable)
        {
            if (shipUnitController is PlayerShipUnitController || shipUnitController is EnemyShipUnitController)
            {
                if (isPlayer)
                {
                    powerText.color = RareColor.battlePlayerHoverTextColor;
                }
                else
                {
                    powerText.color = RareColor.battleEnemyHoverTextColor;
                }
                powerText.text = shipUnitController.powerDataContainer.TotalPower().ToString();
                powerText.gameObject.SetActive(true);
            }
        }

        hovering = true;
        if (withTips)
        {
            // Tips stay hidden while a power is being dragged, unless the setting allows them.
            if (PowerController.draggingPowerController == null ||
                Define.systemValue.selectPowerShowShipTips)
            {
                Singleton<UIManager>.Instance().ShowPanel<ShipTipsPanel>(FilePath.shipTipsPanel, UI_Layer.System, panel =>
                {
                    if (this == null) //变形情况下会在变形中退出一次,状态变化又进来会报warning因为原来的已经被删去施法者
                        return;

                    if (targetShipCell != shipUnitController.shipCell) //修复连跳的问题 (当船准确经过船员再继续跳到bossShip时会触发)
                    {
                        panel.Hide();
                        return;
                    }
                    panel.shipUnitController = shipUnitController;
                    panel.showDir = ShowDir.up;
                    // Places the tips half a unit above this visual.
                    panel.targetPos = transform.position + new Vector3(0, 0.5f);
                }, false);
            }
        }
        if (!Singleton<BattleManager>.Instance().battleOver && Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            Singleton<BattleManager>.Instance().SetLineHoverOn(isPlayer, shipUnitController.coor.y);
        }
    }

    /// <summary>
    /// Undoes ShowSkillHover. The row highlight is removed whenever a battle is running, which is a
    /// wider condition than the player-turn check used to turn it on.
    /// </summary>
    public void HideSkillHover(bool withTips = true)
    {
        shipUnitMod.HoverOff();
        powerText.gameObject.SetActive(false);
        hovering = false;
        if (withTips)
        {
            Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
        }
        if (Singleton<BattleManager>.Instance().inBattle)
        {
            Singleton<BattleManager>.Instance().SetLineHoverOff(isPlayer, shipUnitController.coor.y);
        }
    }

    private void Update()
    {
        if (shipUnitController == null)
            return;

        // Only the instance whose cell is being dragged moves the drag. A left or right mouse
        // release, or a Cancel action, ends it.
        if (draggingShipCell == shipUnitController.shipCell)
        {
            OnDrag(eventData);
            if ((Mouse.current != null && (Mouse.current.leftButton.wasReleasedThisFrame || Mouse.current.rightButton.wasReleasedThisFrame)) || Singleton<UIControllerManager>.Instance().lastAction.name == "Cancel")
            {
                OnEndDrag(eventData);
            }
        }
    }

    /// <summary>
    /// Runs on the Cancel action, and only acts when this unit's cell is the current target.
    /// </summary>
    private void RemoveThis(InputAction.CallbackContext callbackContext)
    {
        if (callbackContext.control.displayName == RareColor.esc)//如果摁下的是esc松手，那么不处理，交给后面的取消拖拽去处理
        {
            return;
        }
        if (targetShipCell != null && targetShipCell == shipUnitController.shipCell)
        {
            // A cancel in progress may change targetShipCell, so the saved copy is written back
            // afterwards.
            var t_targetShipCell = targetShipCell;
            if (Singleton<DragManager>.Instance().isDragging)
            {
                Singleton<DragManager>.Instance().CancelSelectAndRemoved();
                targetShipCell = t_targetShipCell;
            }//把已选种的道具库存起来
            else if (t_targetShipCell.CheckEquitedToItem())
            {
                // A removable unit goes back to the item inventory and its cell is emptied. A unit
                // that cannot be removed shows the notice instead.
                Singleton<ItemManager>.Instance().ToItem(t_targetShipCell.unitData);
                t_targetShipCell.EquipShipUnit(null);
            }
            else//已经装备不允许取下的物品提示
            {
                Singleton<UIManager>.Instance().ShowTips("InventoryPanel/Notice/Title", "InventoryPanel/Notice/Des");
            }
        }
    }

    /// <summary>
    /// Called after power values change, and keeps the visible total current while the hover is up.
    /// </summary>
    private void OnUpdataShow()
    {
        if (hovering && shipUnitController.powerable)
        {
            powerText.text = shipUnitController.powerDataContainer.TotalPower().ToString();
        }
    }

    /// <summary>
    /// Colours every other player unit when a drag starts: blue if the drop would be accepted, red
    /// if not.
    /// </summary>
    private void OnDragBegin(object item, UnitData unitData)
    {
        if (!playerflag)
        {
            return;
        }
        bool flag = true;
        // An inventory item only needs this grid cell to accept it.
        if (item is ItemUnit)
        {
            if (shipUnitController.shipData.grid.GetContent(shipUnitController.coor.x, shipUnitController.coor.y).CheckEquipable(unitData))
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
        }
        else if (item is ShipCell)
        {
            // A ship unit needs both directions to be accepted, because dropping it here swaps the
            // two units. Any other item type leaves the flag true.
            if (shipUnitController.shipCell.CheckEquipable(unitData))
            {
                if ((item as ShipCell).CheckEquipable(shipUnitController.unitData))
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            else
            {
                flag = false;
            }
        }
        // The unit being dragged gets no highlight.
        if (unitData != shipUnitController.unitData)
        {
            ve.gameObject.SetActive(true);
            if (flag)
            {
                shipUnitMod.Equiptable();
                ve.SetVector4("Color", RareColor.equiptBlue);
            }
            else
            {
                shipUnitMod.UnEquiptable();
                ve.SetVector4("Color", RareColor.equiptRed);
            }
        }
    }

    /// <summary>
    /// Clears the drag highlight on player visuals.
    /// </summary>
    private void OnDragEnd(object itemUnit, UnitData unitData)
    {
        if (!playerflag)
        {
            return;
        }
        shipUnitMod.OnDragEnd();
        ve.gameObject.SetActive(false);

    }

    #region Refresh

    public void SetSpecialCannon(string special)
    {
        special_cannon.gameObject.SetActive(true);
        if (isPlayer)
        {
            // Offsets the label 0.09 toward the unit's side: right for the player and left for the
            // enemy.
            special_cannon.transform.localPosition = new Vector3(0.09f, 0, 0);
        }
        else
        {
            special_cannon.transform.localPosition = new Vector3(-0.09f, 0, 0);
        }
        special_cannon.text = special;
    }

    public void SetSpecialSupport(string special)
    {
        special_support.gameObject.SetActive(true);
        special_support.text = special;
    }

    public void SetSpecialCannonDisable()
        => special_cannon.gameObject.SetActive(false);

    public void SetSpecialSupportDisable()
        => special_support.gameObject.SetActive(false);

    #endregion Refresh

    #region handle

    /// <summary>
    /// Dead ships and destroyed units ignore hover. Otherwise this cell becomes the drop target
    /// before the exchange hook and the tips run.
    /// </summary>
    public void OnPointEnter()
    {
        if (shipController != null && shipController.isDead) return;
        if (shipUnitController.destroyed)
        {
            return;
        }
        targetShipCell = shipUnitController.shipCell;

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + hoverSound);

        if (localPointEnterAction != null)
        {
            localPointEnterAction();
        }
        ShowSkillHover();

        Singleton<EventCenter>.Instance().EventTrigger(EventName.pointEnter, shipUnitController.unitData);
        // The current VFX colour is saved so that exit can restore it after the yellow hover
        // colour.
        enterColor = ve.GetVector4("Color");
        ve.SetVector4("Color", RareColor.equiptYellow);
    }

    /// <summary>
    /// Unlike enter, this does not check for destroyed units, so the hover state is always cleaned
    /// up.
    /// </summary>
    public void OnPointExit()
    {
        if (shipController != null && shipController.isDead) return;
        if (localPointExitAction != null)
        {
            localPointExitAction();
        }
        if (targetShipCell == shipUnitController.shipCell)
        {
            targetShipCell = null;
        }

        HideSkillHover();

        Singleton<EventCenter>.Instance().EventTrigger(EventName.pointExit, shipUnitController.unitData);
        if (enterColor != RareColor.equiptBlue)
        {
            ve.SetVector4("Color", enterColor);
        }
        else
        {
            ve.SetVector4("Color", RareColor.equiptBlue);
        }
        enterColor = RareColor.equiptBlue;
    }

    private void OnDisable()
    {
        // InventoryPanel 结束触发 EventName.pointExit
        if (shipUnitController != null && InventoryPanel.currentUnitData == shipUnitController.unitData)
        {
           Singleton<EventCenter>.Instance().EventTrigger(EventName.pointExit, shipUnitController.unitData);
        }
    }

    #endregion handle

    #region RealAction

    /// <summary>
    /// In exchange mode the local check can veto the drag first. DragManager then decides whether
    /// the drag actually starts.
    /// </summary>
    public void OnBeginDrag(BaseEventData baseEventData)
    {
        if (localBeginDragAction is not null && !localBeginDragAction())
        {//如果本身检查拖动都无法拖动，那么触发拖拽，优先本身的拖拽顺位大于公用的
            return;
        }
        if (Singleton<DragManager>.Instance().OnDragBegin(baseEventData, shipUnitController.shipCell))
        {
            // Clears any leftover target so that the hover that started the drag does not count as
            // the drop.
            targetShipCell = null;
            draggingShipCell = shipUnitController.shipCell;
            eventData = baseEventData;

            // The drop event also ends the drag. The listener is removed in OnEndDrag().
            Singleton<EventCenter>.Instance().AddEventListener<BaseEventData>(EventName.drop, OnEndDrag);
            Singleton<UIControllerManager>.Instance().SelectBaseHandleUnitPanel();
        }
    }

    public void OnDrag(BaseEventData baseEventData)
    {
        if (baseEventData != null)
        {
            Singleton<DragManager>.Instance().OnDragging(baseEventData);
        }
    }

    public void OnEndDrag(BaseEventData baseEventData)
    {
        // This also applies to drags started by a click, so the same input that started the drag
        // does not end it at once.
        if (Singleton<DragManager>.Instance().dragTime < .075f)//修复连跳的问题 //当选中装备后进行拖拽
        {
            return;
        }
        if (!Singleton<DragManager>.Instance().isDragging)
        {
            return;
        }
        // A right-button release over a target cancels the drag instead of dropping.
        if (Mouse.current != null && Mouse.current.rightButton.wasReleasedThisFrame && targetShipCell is not null)
        {
            Singleton<DragManager>.Instance().CancelSelectAndRemoved();
            return;
        }
        if (draggingShipCell == null)
        {
            eventData = null;
            return;
        }
        OnEndDrag();
    }

    /// <summary>
    /// Tells DragManager the drag has ended, then runs the mode-specific drop while both shared
    /// cells are still set, and only then clears them.
    /// </summary>
    public void OnEndDrag()
    {
        try
        {
            Singleton<EventCenter>.Instance().RemoveEventListener<BaseEventData>(EventName.drop, OnEndDrag);
            Singleton<DragManager>.Instance().OnDragEnd(null, shipUnitController.shipCell);
        }
        catch (Exception)//修复bug：当船员被摧毁的时候还在拖拽，点击道具就会报错，因为这时候ShipUnitVisual已经被摧毁了。
        {
            Debug.LogError(shipUnitController.unitData.id);
            // On failure the shared drag state is still reset, but the drop action is skipped.
            draggingShipCell = null;
            eventData = null;
            return;
        }
        if (localDragEndAction is not null)
        {
            localDragEndAction();
        }
        draggingShipCell = null;
        eventData = null;
    }

    /// <summary>
    /// Dropping on the same cell does nothing. An empty target receives the unit. An occupied
    /// target swaps only if each cell accepts the other's unit. For example, dragging A from cell 1
    /// onto cell 2 holding B gives cell 1 B and cell 2 A.
    /// </summary>
    public void DragEndActionRefit()//装配前的DragEnd处理
    {
        if (targetShipCell == draggingShipCell)
        {
            return;
        }
        if (targetShipCell != null && draggingShipCell != null)
        {
            UnitData targetUnitData = targetShipCell.unitData;
            UnitData draggingUnitData = draggingShipCell.unitData;
            if (targetUnitData is null || (targetUnitData is not null && targetShipCell.CheckEquipableByRealEquip(draggingUnitData)//交换
                && draggingShipCell.CheckEquipableByRealEquip(targetUnitData)))
            {
                draggingShipCell.EquipShipUnit(targetUnitData);
                targetShipCell.EquipShipUnit(draggingUnitData);
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Equip");
            }
        }
    }

    /// <summary>
    /// Every check must pass before the teleport starts on this cell. The check runs before
    /// DragManager is asked.
    /// </summary>
    private bool DragBeginActionExchange()//装配拖动前
    {
        if (Singleton<DragManager>.Instance().isDragging)
        {
            return false;
        }
        if (PowerController.draggingPowerController != null)//如果拖拽的是印记
        {
            return false;
        }
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return false;
        }
        if (!((PlayerExchangeShipController)shipController).exchangeCell.CheckExchangeable())
        {
            return false;
        }
        if (shipUnitController.skill is IUse && shipUnitController.GetBuff<Buff_Use>().CheckUseable())//CheckExchangeable除了技能传送,需要加上如果当前是否可使用状态下不允许交换
        {
            return false;
        }
        ((PlayerExchangeShipController)shipController).StartTeleport(shipUnitController.shipCell);
        return true;
    }

    /// <summary>
    /// The exchange and its sound happen only when the teleport ends successfully.
    /// </summary>
    private void DragEndActionExchange()//装配拖动后
    {
        if (((PlayerExchangeShipController)shipController).TeleportEnd())
        {
            ((PlayerExchangeShipController)shipController).exchangeCell.OnExchange();
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Equip");
        }
    }

    private void PointEnterActionExchange()
    {
        ((PlayerExchangeShipController)shipController).TeleportPointerEnterShipCell(shipUnitController.shipCell);
    }

    private void PointExitActionExchange()
    {
        ((PlayerExchangeShipController)shipController).TeleportPointerExitShipCell(shipUnitController.shipCell);
    }

    /// <summary>
    /// Selection acts like pointer hover for dropping, but only while a ship unit or item is being
    /// held.
    /// </summary>
    public void OnSelecting()
    {
        if (draggingShipCell != null
            || ItemCell.draggingItemCell != null
            )
        {
            targetShipCell = shipUnitController.shipCell;
        }

    }

    /// <summary>
    /// Also closes the tips panel whether or not this unit was the target.
    /// </summary>
    public void OnDeselecting()
    {
        if (targetShipCell == shipUnitController.shipCell)
        {
            targetShipCell = null;
        }

        Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);

    }

    #endregion RealAction

    /// <summary>
    /// Drag and hover highlight. Its "Color" vector property is switched between blue, red and
    /// yellow.
    /// </summary>
    public VisualEffect ve;
}
