/*
 * Shows one bag unit as a cell, drawing its sprite, rarity underlight, short name, upgrade mark
 * and colored slot pips, and lets the player pick it up by drag or click and put it onto a ship
 * cell. Init builds the visuals through Refresh and, when triggers are enabled, wires hover, drag,
 * drop and the global button-click event; OnDestroy removes the event listeners. The static
 * draggingItemCell and targetItemCell fields are shared by every cell, so they hold one held cell
 * and one hovered cell at a time. Equipping swaps units between a ShipCell and the bag through
 * ItemManager's ToCell and ToItem.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.VFX;
using UnityEngine.Events;
using Lean.Localization;

public class ItemCell : BasePanel
{
    /// <summary>
    /// Bag entry shown here; Refresh(ItemUnit) replaces it, and ItemManager.ToCell takes it out of
    /// the bag once it is equipped.
    /// </summary>
    public ItemUnit itemUnit;
    public UnitData unitData;
    /// <summary>
    /// Layout templates indexed by slot count minus one, where child i of a template positions pip
    /// i; a unit with 3 slots uses slotsPos[2].
    /// </summary>
    public List<GameObject> slotsPos = new List<GameObject>();
    public Image itemImage;
    Image underLightImage;
    public TextMeshProUGUI unitName;
    /// <summary>
    /// Held cell shared by all cells; only the cell equal to it drives the drag in Update, and the
    /// parameterless OnDragEnd clears it.
    /// </summary>
    public static ItemCell draggingItemCell;
    public Image slotFrame;
    public GameObject slotBase;   
    public Image slotBackground;
    /// <summary>
    /// Event data of the drag in progress, stored by OnDragBegin and handed to DragManager every
    /// frame from Update.
    /// </summary>
    static BaseEventData eventData;
    EventTrigger eventTrigger;
    public ShowDir showDir = ShowDir.right;
    public bool hideTips = true;
    public ButtonExtension buttonExtension;
    VisualEffect equiptEffectForUI;
    /// <summary>
    /// Hovered cell, set on pointer enter and cleared only if it still points at this cell, so a
    /// late exit from an older cell does not wipe a newer hover.
    /// </summary>
    public static ItemCell targetItemCell;
    public Image starMark;
    /// <summary>
    /// The _1 sprites are used at level 1 and the _2 sprites at any other level, picked by unit
    /// type in RefreshUpgradeMark.
    /// </summary>
    public Sprite mark_cannon_1;
    public Sprite mark_cannon_2;
    public Sprite mark_support_1;
    public Sprite mark_support_2;
    BaseUIAnimAuto animAuto;

    protected override void Awake()
    {
        base.Awake();
        equiptEffectForUI = transform.Find("UI_UnitEquiptDash").GetComponent<VisualEffect>();
        animAuto = GetComponent<BaseUIAnimAuto>();
        // buttonExtension sits on the item image, so hover and click are caught on that image
        // rather than on the whole cell.
        buttonExtension = itemImage.gameObject.GetComponent<ButtonExtension>();
    }

    public void Init(ItemUnit itemUnit,bool enableTrigger = true,ShowDir showDir = ShowDir.left)
    {
        this.showDir = showDir;

        Refresh(itemUnit);

        // Added before the trigger check, so display-only cells still follow the mark setting;
        // OnDestroy removes it.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.upgradeShowMarkChange, RefreshUpgradeMark);

        // With triggers off the cell only displays: no tips, drag, drop or click handling.
        if (!enableTrigger)
        {
            return;
        }

        // Created once and reused if Init runs again on the same cell.
        if (eventTrigger == null)
        {
            eventTrigger = itemImage.gameObject.AddComponent<EventTrigger>();
        }

        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.BeginDrag, eventTrigger, OnDragBegin);
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.EndDrag, eventTrigger, OnDragEnd);
        Utils.UtilsClass.SetEventTrigger(EventTriggerType.Drop, eventTrigger, OnDrop);
        // Clicks arrive as a global event carrying the clicked ButtonExtension, so every
        // initialized cell hears every click and OnClick filters by target.
        Singleton<EventCenter>.Instance().AddEventListener<ButtonExtension>(EventName.buttonClick, OnClick);
    }

    void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<ButtonExtension>(EventName.buttonClick, OnClick);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.upgradeShowMarkChange, RefreshUpgradeMark);
        OnDeselecting();
    }

    public void OnClick(ButtonExtension target)
    {
        // A click on this cell picks it up when nothing is held, swaps in a unit dragged from a
        // ship, or ends a held bag drag. A click on another button while this cell is held ends
        // the drag unless that button is tagged UnitClick.
        if (buttonExtension == target)
        {
            //点击为背包
            if (ShipUnitVisual.draggingShipCell == null && draggingItemCell == null)
            {
                OnPointClick();
            }
            else if (ShipUnitVisual.draggingShipCell != null && ShipUnitVisual.draggingShipCell.shipUnitController != null)
            {
                ShipCell shipCell = ShipUnitVisual.draggingShipCell;
                // The ship unit's drag is ended before the swap so its visual is released before
                // its equipment changes.
                shipCell.shipUnitController.shipUnitVisual.OnEndDrag();
                SwitchBag(shipCell);
            }
            else if (draggingItemCell != null)
            {
                OnDragEnd();
            }
        }
        else if (draggingItemCell == this && target.tag != "UnitClick")
        {
            //拾取了其他单位，点击背包，移回背包
            OnDragEnd();        
        }
    }

    public void VFXEffectEquipt(float time,string sound = null)
    {
        // When the cell is not active in the hierarchy nothing runs, the sound included.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Rarities outside 0 to 2 leave the VFX color as it was last set.
        switch (unitData.GetData().Rare)
        {
            case 0: equiptEffectForUI.SetVector4("Color", RareColor.rareColor_0); break;
            case 1: equiptEffectForUI.SetVector4("Color", RareColor.rareColor_1); break; 
            case 2: equiptEffectForUI.SetVector4("Color", RareColor.rareColor_2); break; 
        }

        equiptEffectForUI.gameObject.SetActive(true);

        // showAni is set only around Show, forcing the show animation for this call and leaving
        // the flag off afterwards.
        animAuto.showAni = true;
        animAuto.Show();
        animAuto.showAni = false;

        //等待时间过后关闭VFX
        DOTween.To(() => {
            return time;
        }, (float end) => {
            time = end;
        }, 0, time).SetEase(Ease.Linear).OnComplete(()=> {
            equiptEffectForUI.gameObject.SetActive(false);

        });

        // sound is a path under FilePath.sound; null plays nothing.
        if(sound != null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        }
    }

    public void Refresh(ItemUnit itemUnit = null)
    {
        // Null keeps the current display as it is.
        if(itemUnit == null)
        {
            return;
        }

        // Only a different ItemUnit resets local z to 0; the visuals are rebuilt every time from
        // its unitData.
        if (this.itemUnit != itemUnit)
        {
            this.itemUnit = itemUnit;
   
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }
        Refresh(itemUnit.unitData);

    }

    public void SetUnlock(bool unlock)
    {
        // Locked cells turn black, hide their slot pips and stop the button image from receiving
        // raycasts.
        if (unlock)
        {
            slotBackground.color = Color.white;
            slotBase.gameObject.SetActive(true);
            itemImage.color = Color.white;

            buttonExtension.image.raycastTarget = true;

        }
        else
        {
            slotBackground.color = Color.black;
            slotBase.gameObject.SetActive(false);

            itemImage.color = Color.black;
            buttonExtension.image.raycastTarget = false;
        }
    }

    void RefreshUpgradeMark()
    {
        // Nothing is drawn until a unit has been shown, which matters because the mark-change
        // event can fire before then.
        if(unitData == null)
        {
            return;
        }

        Tool.Database.DataShipUnit tmpDate = unitData.GetData();
        if (tmpDate.Lv == 1)
        {
            if (tmpDate.Type == 1)//进攻型
            {
                starMark.sprite = mark_cannon_1;
            }
            else
            {
                starMark.sprite = mark_support_1;//技艺型
            }
        }
        else
        {
            if (tmpDate.Type == 1)
            {
                starMark.sprite = mark_cannon_2;
            }
            else
            {
                starMark.sprite = mark_support_2;
            }
        }

        // The mark is shown only while the showUnitColorMark setting is on, colored by unit type.
        if (Define.systemValue.showUnitColorMark)
        {
            starMark.gameObject.SetActive(true);
            if (tmpDate.Type == 1)
            {             
                starMark.color = RareColor.cannonColor;
            }
            else
            {
                starMark.color = RareColor.supportColor;
            }
        }
        else
        {
            starMark.gameObject.SetActive(false);
        }
    }

    public void Refresh(UnitData unitData)
    {
        // Rebuilds every visual from the unit's database row; controls not assigned in the
        // inspector are looked up by child name the first time.
        Tool.Database.DataShipUnit tmpData = unitData.GetData();

        this.unitData = unitData;

        if (tmpData == null)
        {
            DebugLog.LogError("UnitID is null : " + unitData.id);
        }

        RefreshUpgradeMark();

        if (underLightImage == null)
            underLightImage = GetController<Image>("UnderLight");

        if (unitName == null)
            unitName = transform.Find("UnitName").GetComponent<TextMeshProUGUI>();

        // Only sprites from these four families get a name, made from the first two characters of
        // the translation and colored by rarity; an empty translation leaves the previous text.
        if (tmpData.SpritePath.Contains("cannon_1st") || tmpData.SpritePath.Contains("cannon_2nd") || tmpData.SpritePath.Contains("device_1st") || tmpData.SpritePath.Contains("device_2nd"))
        {
            if (LeanLocalization.GetTranslationText(tmpData.Name) != "")
            {
                unitName.text = LeanLocalization.GetTranslationText(tmpData.Name).Substring(0,2);
                unitName.color = RareColor.GetColorByRare(tmpData.Rare);
            }           
        }
        else
        {
            unitName.text = "";
        }

        // Rarity 0 and any unknown rarity use the white background, 1 blue, 2 orange.
        switch (tmpData.Rare)
        {
            case 0: default: underLightImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_panel_bag_unit_background_white");break;
            case 1: underLightImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_panel_bag_unit_background_blue");break;
            case 2: underLightImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_panel_bag_unit_background_orange");break;
        }

        if (itemImage == null)
            itemImage = GetController<Image>("Image");

        itemImage.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUnits + tmpData.SpritePath);

        // One entry per slot pip, each giving that slot's rarity.
        List<int> rares = UnitData.GetSlotsRares(unitData);
        //RefreshSlot
        for (int i = 0; i < slotBase.transform.childCount; i++)
        {
            Destroy(slotBase.transform.GetChild(i).gameObject);
        }
        int slotNum = rares.Count;
        // Without pips, the background still shows if the database row lists power slots,
        // otherwise it and the frame become transparent.
        if (rares.Count  == 0)
        {
            if (tmpData.PowerSlot.Length != 0)
            {
                slotBackground.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "slot_background");
            }
            else
            {
                slotBackground.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "alpha");
            }
            slotFrame.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "alpha");
        }
        else
        {
            slotBackground.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "slot_background");
            // The frame sprite name contains the slot count, so three slots load slot3_empty.
            slotFrame.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "slot" + rares.Count + "_empty");

            // Pips are 15 wide and share 78 units of height; with 3 slots each is 15 by 26.
            Vector2 size = new Vector2(15, 78f / rares.Count);
            //Init
            for (int i = 0; i < slotNum; i++)
            {
                GameObject slot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.itemUnitSlot);
                slot.transform.SetParent(slotBase.transform);
                slot.transform.localScale = Vector3.one;
                // Each pip is colored by its slot's rarity and placed at child i of the template
                // for this slot count.
                slot.GetComponentInChildren<Image>().color = RareColor.GetUnloadSlotColorByRare((int)rares[i]);
                slot.transform.localPosition = slotsPos[rares.Count - 1].transform.GetChild(i).localPosition;
                slot.GetComponentInChildren<Image>().GetComponent<RectTransform>().sizeDelta = size;
            }
        }
    }

    public void OnPointEnter()
    {
        // A unit with no slots gets the no-slot outline variant.
        if (UnitData.GetSlotsRares(unitData).Count == 0)
        {
            itemImage.material = Materials.GetMaterial(FilePath.outlineUnitUINoSlot);
        }
        else
        {
            itemImage.material = Materials.GetMaterial(FilePath.outlineUnitUI);
        }

        // Opens the shared tips panel for this unit beside the cell in showDir, then raises
        // pointEnter and marks this cell as hovered.
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>
            (FilePath.itemTipsPanel, UI_Layer.System, 
            (panel) => 
            {
                panel.CreateTip(unitData,showDir, transform);
                panel.SetPos(transform.position,GetComponent<RectTransform>(),1.5f);
            },false);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.pointEnter, unitData);

        OnSelecting();
    }

    public void OnPointExit()
    {
        // Undoes OnPointEnter: outline removed, tips hidden without destroying the panel,
        // pointExit raised if a unit is set.
        itemImage.material = null;

        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        if (unitData !=  null)
            Singleton<EventCenter>.Instance().EventTrigger(EventName.pointExit, unitData);

        OnDeselecting();
    }

    void OnDisable()
    {
        itemImage.material = null;
        // The tip is closed and pointExit raised only when this is the hovered cell, so disabling
        // other cells leaves the hovered cell's tip open.
        if(targetItemCell != this)
        {
            return;
        }
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        if (unitData != null)
            Singleton<EventCenter>.Instance().EventTrigger(EventName.pointExit, unitData);
    }

    void Update()
    {
        if (draggingItemCell != null && draggingItemCell == this)
        {
            // While held, the cell follows the pointer each frame; a left-button release ends the
            // drag through the filtered OnDragEnd, which also ends drags started by a click.
            OnDragging(eventData);

            if (UnityEngine.InputSystem.Mouse.current != null && UnityEngine.InputSystem.Mouse.current.leftButton.wasReleasedThisFrame)
            {
                OnDragEnd(eventData);
            }
        }
    }

    public void OnDragBegin(BaseEventData baseEventData)
    {
        // DragManager decides whether the drag may start; only then does this cell become the held
        // cell and listen for the global drop event.
        if (Singleton<DragManager>.Instance().OnDragBegin(baseEventData, this))
        {
            draggingItemCell = this;

            eventData = baseEventData;

            Singleton<EventCenter>.Instance().AddEventListener<BaseEventData>(EventName.drop, OnDragEnd);

            // On the next frame, ship cells or units are selected by the unit's equip limit.
            Singleton<MonoManager>.Instance().StartCoroutine(Singleton<UIControllerManager>.Instance().SelectShipCellOrShipUnitNextFrame(itemUnit.unitData.GetEquiptLimit()));
        }
    }

    public void OnDragging(BaseEventData baseEventData)
    {
        Singleton<DragManager>.Instance().OnDragging(baseEventData);      
    }

    public void OnDragEnd(BaseEventData baseEventData)
    {
        // Ends with dragTime below 0.075 or with no drag reported are ignored, so a release right
        // after pick-up does not end the drag.
        if (Singleton<DragManager>.Instance().dragTime < 0.075f)
        {
            return;
        }

        //未拖拽
        if (Singleton<DragManager>.Instance().isDragging == false)
        {           
            return;
        }

        OnDragEnd();
    }

    public void OnDragEnd()
    {
        // Releases the drag, then equips the held unit onto the targeted ship cell if it accepts
        // it, removing it from the bag and returning the cell's former unit.
        Singleton<DragManager>.Instance().OnDragEnd(null,itemUnit);

        ShipCell shipCell = ShipUnitVisual.targetShipCell;

        if (shipCell != null && draggingItemCell != null)
        {
            if (shipCell.CheckEquipableByRealEquip(unitData))
            {
                // The former unit is kept before EquipShipUnit overwrites shipCell.unitData.
                UnitData tmpData = shipCell.unitData;
                shipCell.EquipShipUnit(draggingItemCell.unitData);
                Singleton<ItemManager>.Instance().ToCell(draggingItemCell.itemUnit);

                if (tmpData != null)
                {
                    Singleton<ItemManager>.Instance().ToItem(tmpData);
                }

                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Equip");
            }          
        }

        // Cleared whether or not equipping happened, so a failed drop leaves the item in the bag.
        draggingItemCell = null;
        eventData = null;

        Singleton<EventCenter>.Instance().RemoveEventListener<BaseEventData>(EventName.drop, OnDragEnd);
    }

    public void OnPointClick()
    {
        // Starts a drag from a fresh PointerEventData unless this cell is already held.
        if(draggingItemCell != this)
        {
            OnDragBegin(new PointerEventData(EventSystem.current));
        }
    }

    public void OnDrop(BaseEventData baseEventData)
    {
        // Reacts only to a unit dragged from a ship; a bag item dropped here is ignored.
        if (ShipUnitVisual.draggingShipCell != null)
        {
            ShipCell shipCell = ShipUnitVisual.draggingShipCell;
            shipCell.shipUnitController.shipUnitVisual.OnEndDrag();
            SwitchBag(shipCell);
        }
    }

    public void SwitchBag(ShipCell shipCell)
    {
        if (shipCell == null)
        {
            return;
        }

        UnitData returnData = null;

        // If the ship cell cannot release its unit, equiptUnitFail is raised and nothing changes.
        if (shipCell.CheckEquitedToItem())
        {
            returnData = shipCell.unitData;
            shipCell.EquipShipUnit(null);
        }
        else
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
            return;
        }

        // The check runs on the emptied ship cell, and this cell's unit goes in only if it fits.
        if (shipCell.CheckEquipableByRealEquip(unitData))
        {
            shipCell.EquipShipUnit(unitData);
            Singleton<ItemManager>.Instance().ToCell(itemUnit);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Drag/Drag_Equip");
        }

        // The removed unit goes back to the bag last, whether or not the swap-in succeeded.
        if (returnData != null)
        {
            Singleton<ItemManager>.Instance().ToItem(returnData);
        }
    }

    public void OnSelecting()
    {
        targetItemCell = this;
    }
    public void OnDeselecting()
    {
        if (targetItemCell == this)
        {
            targetItemCell = null;
        }
    }
}
