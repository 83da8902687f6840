/*
 * Runs the ship refit inventory panel. It shows owned cannon and support items as paged grids of
 * five cells, draws the ship's load-limit slots, and lets units move between the ship and the
 * inventory. Show reads the item lists from ItemManager, builds both grids, and subscribes to
 * EventCenter events and input actions; Hide removes each of them in matching pairs. Load-limit
 * events only set a flag, and LateUpdate rebuilds the slot row once per frame. With a gamepad,
 * Update decides every frame which pager's buttons can be used, and number keys pick a cell on the
 * visible page to start dragging. A side area slides open to preview an upgraded version of the
 * hovered unit, and a core panel plus pooled core info entries show contract data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Lean.Localization;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Show and Hide must alternate. The += on input actions in Show would call a handler twice if Show
/// ran twice without a Hide in between.
/// </summary>
public class InventoryPanel : BasePanel, IHideIgnore
{    
    /// <summary>
    /// Show sets these to ItemManager's own lists, so each refresh reads their current contents.
    /// Item i of a list is shown by cell i of the matching cell list.
    /// </summary>
    private List<ItemUnit> itemCannons = new List<ItemUnit>();
    private List<ItemUnit> itemSupports = new List<ItemUnit>();
    
    /// <summary>
    /// Cells are only ever added here, never removed, so the lists keep up with the largest item
    /// count seen. Only cells on the current page are active, that is indices (page-1)*5 up to
    /// page*5.
    /// </summary>
    public List<ItemCell> cannonCells = new List<ItemCell>();
    public List<ItemCell> supportCells = new List<ItemCell>();
    /// <summary>
    /// Scratch list reused by OnTriggerdIndex to collect the active cells of one grid.
    /// </summary>
    List<ItemCell> targets = new List<ItemCell>();
    public EventTrigger eventTrigger;
    
    /// <summary>
    /// Cells are parented under these layouts. Awake puts the canvases on their parents on the UI
    /// sorting layer.
    /// </summary>
    public GridLayoutGroup cannonLayout;
    public GridLayoutGroup supportLayout;

    /// <summary>
    /// Page numbers start at 1. RefreshCannonPage and RefreshSupportPage clamp them down to the
    /// last page.
    /// </summary>
    private int cannonPage = 1;
    private int supportPage = 1;
    
    TextMeshProUGUI loadLimit;

    /// <summary>
    /// Pool of slot images under loadSlotContent. RefreshLoadLimitLateUpdate hides them all, then
    /// calls CreateResourcesByLowUse once for each slot in the limit.
    /// </summary>
    private List<Image> loadSlots = new List<Image>();
    public Transform loadSlotContent;

    public GameObject loadLimitError;

    /// <summary>
    /// Colours for loaded and empty slots, applied in RefreshLoadLimitLateUpdate.
    /// </summary>
    public Color loadLmitSprite_load;

    public Color loadLmitSprite_empty;
    
    public TextMeshProUGUI cannonPageText;
    
    public TextMeshProUGUI supportPageText;

    public GameObject cannonPageObject;

    public GameObject supportPageObject;

    public GameObject upgradeSlot;

    public Button openButton;

    public Button closeButton;

    public GameObject upgradeInfo;

    /// <summary>
    /// Static, so every InventoryPanel instance shares it. It holds the unit whose upgrade preview
    /// was last shown, which lets PointExitHide ignore exits from other units.
    /// </summary>
    public static UnitData currentUnitData;
    
    public ItemCell upgradeShowCell;
    
    public ItemTipsPanel upgradeItemtips;

    /// <summary>
    /// Local position given to the upgrade tips each time a preview is built.
    /// </summary>
    private Vector3 posOffset = new Vector3(0, 116.6667f, 0);
    
    
    public ButtonExtension cannonPageUp;
    
    public ButtonExtension cannonPageDown;
    
    public ButtonExtension supportPageUp;
    
    public ButtonExtension supportPageDown;
    
    
    
    public BountyEventPanel bountyEventPanel;
    public LayoutElement openAndCloseLayoutElement;
    
    /// <summary>
    /// Non-null while the side area is sliding. OpenUpgrade and CloseUpgrade return early while it
    /// is set, and their completion callbacks clear it.
    /// </summary>
    private Tween openAndCloseMoveTween;
    
    /// <summary>
    /// Pool of core info entries that CreateCoreInfo reuses before it makes new ones.
    /// </summary>
    List<BasePanel> coreInfos = new List<BasePanel>();

    public GameObject coreInfoContent;

    public CorePanel corePanel;

    /// <summary>
    /// Handle of the running Delay, so a new hover or an exit can stop it first.
    /// </summary>
    private Coroutine delayCoroutine;
    
    
    /// <summary>
    /// ClearData resets this to true. The first Show after that, once the upgrade-preview tutorial
    /// is over, opens or closes the side area from the system setting and then clears the flag.
    /// </summary>
    private bool firstTime = true;
    protected override void Awake()
    {
        base.Awake();
        GetComponent<Canvas>().sortingLayerName = "UI";
        cannonLayout.transform.parent.GetComponent<Canvas>().sortingLayerName = "UI";
        supportLayout.transform.parent.GetComponent<Canvas>().sortingLayerName = "UI";
        

        // These name lookups replace whatever the serialized fields held, so the pager buttons
        // must exist under these names.
        cannonPageUp = GetController<ButtonExtension>("CannonLeft");
        cannonPageDown = GetController<ButtonExtension>("CannonRight");
        supportPageUp = GetController<ButtonExtension>("SupportLeft");
        supportPageDown = GetController<ButtonExtension>("SupportRight");

        loadLimit = GetController<TextMeshProUGUI>("LoadLimit");
    }

    public override void ClearData()
    {
        base.ClearData();
        firstTime = true;
    }

    private void Update()
    {
        // Mouse or keyboard: every pager button is made interactable and no focus rule applies.
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad))
        {
            SetPageActive(cannonPageUp, cannonPageDown, supportPageUp, supportPageDown, bountyEventPanel.bountyEventPageUp,bountyEventPanel.bountyEventPageDown);
            return;
        }
        if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad)
        {
            // Gamepad: all six pager buttons start disabled each frame. The first of the three
            // checks below that passes re-enables its own pair, so cannon wins over support and
            // support wins over bounty.
            cannonPageUp.interactable = false;
            cannonPageDown.interactable = false;
            supportPageUp.interactable = false;
            supportPageDown.interactable = false;
            bountyEventPanel.bountyEventPageUp.interactable = false;
            bountyEventPanel.bountyEventPageDown.interactable = false;
            
            if(CheckPageActive(cannonPageObject,cannonPageUp,cannonPageDown,()=>
            {
                // Passes when the selected item cell holds a unit of data Type 1, the same value
                // ItemRefresh uses to choose the cannon grid.
                if (ItemCell.targetItemCell != null && ItemCell.targetItemCell.itemUnit != null && ItemCell.targetItemCell.itemUnit.unitData.GetData().Type == 1)
                {
                    return true;
                }
                return false;
            } ,supportPageObject,bountyEventPanel.bountyEventPageObject,supportPageUp,supportPageDown,bountyEventPanel.bountyEventPageUp,bountyEventPanel.bountyEventPageDown))
                return;
            if(CheckPageActive(supportPageObject,supportPageUp,supportPageDown,()=>
            { 
                if (ItemCell.targetItemCell != null && ItemCell.targetItemCell.itemUnit != null && ItemCell.targetItemCell.itemUnit.unitData.GetData().Type == 2)
                {
                    return true;
                }
                return false;
            } ,cannonPageObject,bountyEventPanel.bountyEventPageObject,cannonPageUp,cannonPageDown,bountyEventPanel.bountyEventPageUp,bountyEventPanel.bountyEventPageDown))
                return;
            if(CheckPageActive(bountyEventPanel.bountyEventPageObject,bountyEventPanel.bountyEventPageUp,bountyEventPanel.bountyEventPageDown,()=>
            { 
                // Passes whenever a VacationBountyEventButtonPanel is current, whichever pages are
                // visible.
                if (VacationBountyEventButtonPanel.current != null)
                {
                    return true;
                }

                return false;
            } ,cannonPageObject,supportPageObject,cannonPageUp,cannonPageDown,supportPageUp,supportPageDown))
                return;
        }
    }
    
    private void SetPageActive(params ButtonExtension[] buttons)
    {
        foreach (var VARIABLE in buttons)
        {
            if (!VARIABLE.interactable)
            {
                VARIABLE.interactable = true;
            }
        }
    }
    /// <summary>
    /// Returns true in two cases: mainPage is the only one of the three pages active in the
    /// hierarchy, or Check passes. It then enables mainB_1 and mainB_2 and disables otherButtons.
    /// Because || short-circuits, Check runs only when the visibility test fails.
    /// </summary>
    private bool CheckPageActive(GameObject mainPage,ButtonExtension mainB_1,ButtonExtension mainB_2, Func<bool> Check,GameObject otherPage_1,GameObject otherPage_2, params ButtonExtension[] otherButtons)
    {
        if ((mainPage.activeInHierarchy && !otherPage_1.activeInHierarchy && !otherPage_2.activeInHierarchy) || Check.Invoke())
        {
            mainB_1.interactable = true;
            mainB_2.interactable = true;
            foreach (var VARIABLE in otherButtons)
            {
                VARIABLE.interactable = false;
            }
            return true;
        }
        return false;
    }
    
    #region 物品栏逻辑
    

    /// <summary>
    /// 战舰界面唤起
    /// </summary>
    public override void Show()
    {
        base.Show();
        // Takes ItemManager's lists themselves rather than copies.
        itemCannons = Singleton<ItemManager>.Instance().itemCannons;
        itemSupports = Singleton<ItemManager>.Instance().itemSupports;
        
        RefreshInventory();
        // Clearing first keeps repeated Show calls from stacking click and drop handlers on the
        // trigger.
        eventTrigger.triggers.Clear();
        UtilsClass.SetEventTrigger(EventTriggerType.PointerClick, eventTrigger, OnClick);
        UtilsClass.SetEventTrigger(EventTriggerType.Drop, eventTrigger,OnDrop );
        
        // Each listener added here has a RemoveEventListener in Hide with the same delegate and
        // event name.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.refreshInventory, RefreshInventory);
        Singleton<EventCenter>.Instance().AddEventListener<ItemUnit>(EventName.itemRefresh, ItemRefresh);
        
        
        // ShowHide counts Show calls minus Hide calls. A count of 2 or more is logged as an error.
        ShowHide++;
        if (ShowHide >= 2)
        {
            Debug.LogError("show : " + ShowHide);
        }
        Singleton<EventCenter>.Instance().AddEventListener(EventName.equiptUnit, RefreshLoadLimit);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.equiptUnitFail, CheckEquiptFail);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.loadLimit, RefreshLoadLimit);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.pointEnter, PointEnterShow);
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.pointExit, PointExitHide);
        
        Singleton<EventCenter>.Instance().AddEventListener<object>(EventName.coreAddChange, RefreshCoreAdd);
        Singleton<EventCenter>.Instance().AddEventListener<object>(EventName.coreRemoveChange, RefreshCoreRemove);
        Singleton<UIManager>.Instance().input.actions["SelectEnemyShip"].performed += OnActionTriggered;
        Singleton<UIManager>.Instance().input.actions["Cancel"].performed += CancelDrag;
        // Actions named "0" to "9" all go to OnQuickSelectActionTriggered, which tells them apart
        // by action name.
        for (int i = 0; i <= 9; i++)
        {
            Singleton<UIManager>.Instance().input.actions[i.ToString()].performed += OnQuickSelectActionTriggered;
        }
        bountyEventPanel.Show();
        // currentLoad is set before the first rebuild. That rebuild then sees lastLoad equal to
        // the current load and plays no fill or empty effects.
        currentLoad = ShipRefitController.shipRefitController.shipData.GetShipUnitsEquiptLimits();
        RefreshLoadLimit();

        // Until the upgrade-preview tutorial is over, the open/close toggle stays hidden. After
        // that, the first Show since ClearData applies Define.systemValue.upgradepreviewenable.
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_UpgradePreview))
        {
            openAndCloseLayoutElement.gameObject.SetActive(false);
        }
        else
        {
            openAndCloseLayoutElement.gameObject.SetActive(true);
            if (firstTime)
            {
                if (Define.systemValue.upgradepreviewenable)
                {
                    OpenUpgrade();
                }
                else
                {
                    CloseUpgrade();
                }
                firstTime = false;
            }
        }
        
        corePanel.Show();
    }

    private int ShowHide = 0;
    public override void Hide()
    {
        base.Hide();
        // Ends any drag in progress before the listeners are removed.
        Singleton<DragManager>.Instance().OnDragEnd(null);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.refreshInventory, RefreshInventory);
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemUnit>(EventName.itemRefresh, ItemRefresh);
        ShowHide--;
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.equiptUnit, RefreshLoadLimit);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.equiptUnitFail, CheckEquiptFail);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.loadLimit, RefreshLoadLimit);
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.pointEnter, PointEnterShow);
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.pointExit, PointExitHide);
        
        Singleton<EventCenter>.Instance().RemoveEventListener<object>(EventName.coreAddChange, RefreshCoreAdd);
        Singleton<EventCenter>.Instance().RemoveEventListener<object>(EventName.coreRemoveChange, RefreshCoreRemove);
        // The item tips panel is hidden without being destroyed.
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Singleton<UIManager>.Instance().input.actions["SelectEnemyShip"].performed -= OnActionTriggered;
        Singleton<UIManager>.Instance().input.actions["Cancel"].performed -= CancelDrag;
        for (int i = 0; i <= 9; i++)
        {
            Singleton<UIManager>.Instance().input.actions[i.ToString()].performed -= OnQuickSelectActionTriggered;
        }
        bountyEventPanel.Hide();
    }
    
    /// <summary>
    /// Bound to the Cancel action. It only acts while an item cell is being dragged.
    /// </summary>
    private void CancelDrag(InputAction.CallbackContext callbackContext)
    {
        if (ItemCell.draggingItemCell != null)
        {
            Singleton<DragManager>.Instance().CancelSelectAndRemoved();
        }
    }
    

    /// <summary>
    /// Bound to SelectEnemyShip. It passes both cell lists to
    /// UIControllerManager.SelectShipUnitInventory.
    /// </summary>
    private void OnActionTriggered(InputAction.CallbackContext callbackContext)
    {
        Singleton<UIControllerManager>.Instance().SelectShipUnitInventory(cannonCells, supportCells);
    }

    private void OnQuickSelectActionTriggered(InputAction.CallbackContext callbackContext)
    {
        // Keys 1 to 9 map to indices 1 to 9 and key 0 maps to 10, so the number row reads as five
        // cannon slots followed by five support slots.
        switch (callbackContext.action.name)
        {
            case "1":
                OnTriggerdIndex(1);
                break;
            case "2":
                OnTriggerdIndex(2);
                break;
            case "3":
                OnTriggerdIndex(3);
                break;
            case "4":
                OnTriggerdIndex(4);
                break;
            case "5":
                OnTriggerdIndex(5);
                break;
            case "6":
                OnTriggerdIndex(6);
                break;
            case "7":
                OnTriggerdIndex(7);
                break;
            case "8":
                OnTriggerdIndex(8);
                break;
            case "9":
                OnTriggerdIndex(9);
                break;
            case "0":
                OnTriggerdIndex(10);
                break;
        }
    }

    /// <summary>
    /// Does nothing unless Define.systemValue.quickSelectSort is set. Indices 1 to 5 pick among
    /// active cannon cells; 6 to 10 are shifted down by 5 and pick among active support cells. Only
    /// the current page's cells are active, so the choice is within the visible page, and an index
    /// past the count is clamped to the last cell. Example: key 8 gives index 3; with two active
    /// support cells it becomes 2, the second cell.
    /// </summary>
    private void OnTriggerdIndex(int index)
    {
        if(!Define.systemValue.quickSelectSort)
            return;
        targets.Clear();
        if (index <= 5)
        {
            foreach (var VARIABLE in cannonCells)
            {
                if (VARIABLE.gameObject.activeSelf)
                {
                    targets.Add(VARIABLE);
                }
            }
        }
        else
        {
            index -= 5;
            foreach (var VARIABLE in supportCells)
            {
                if (VARIABLE.gameObject.activeSelf)
                {
                    targets.Add(VARIABLE);
                }
            }
        }
        if (targets.Count >= 1)
        {
            if (index > targets.Count)
            {
                index = targets.Count;
            }
            var target = targets.ElementAtOrDefault(index - 1);
            // Starts a drag on the chosen cell if its button is interactable. An existing drag of
            // the same cell is left alone; a drag of another cell is cancelled first.
            if (target != null && target.buttonExtension.IsInteractable())
            {
                if (Singleton<DragManager>.Instance().isDragging)
                {
                    if(ItemCell.draggingItemCell == target)
                        return;
                    Singleton<DragManager>.Instance().CancelSelectAndRemoved();
                }
                target.OnDragBegin(null);
                return;
            }
        }
        // No usable cell for this key, so any drag in progress is cancelled.
        if (Singleton<DragManager>.Instance().isDragging)
        {
            Singleton<DragManager>.Instance().CancelSelectAndRemoved();
        }
    }

    /// <summary>
    /// Set by load-limit and equip events and consumed in LateUpdate, so several events in one
    /// frame cause a single rebuild.
    /// </summary>
    private bool refreshLimit = false;
    /// <summary>
    /// Handler for loadLimit events. A positive offset also plays the expansion effect at the slot
    /// row and its sound.
    /// </summary>
    private void RefreshLoadLimit(int offset)
    {
        refreshLimit = true;
        if (offset > 0)
        {
            Singleton<UIManager>.Instance().VFXUIEffect("UI_LoadLimitUp", loadSlotContent.transform.position, 3);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound+"Expansion/Expansion");
        }
    }

    private void RefreshLoadLimit()
    {
        refreshLimit = true;
    }

    /// <summary>
    /// The flag is cleared before the rebuild.
    /// </summary>
    private void LateUpdate()
    {
        if (refreshLimit)
        {
            refreshLimit = false;
            RefreshLoadLimitLateUpdate();
        }
    }

    /// <summary>
    /// The load shown by the last rebuild. The next rebuild compares against it to find slots that
    /// were just filled or emptied.
    /// </summary>
    private int currentLoad = 0;
    /// <summary>
    /// Rebuilds the slot row from shipData. It hides every pooled slot, calls
    /// CreateResourcesByLowUse once per slot of the limit, then walks the active slots from the end
    /// of the list. The first currentLoad slots met are coloured as loaded and the rest as empty. A
    /// loaded slot whose running count passes lastLoad was just filled and shows child 0 with a
    /// pulse. An empty slot met while the count is still below lastLoad was just emptied and shows
    /// child 1 with a pulse.
    /// </summary>
    private void RefreshLoadLimitLateUpdate()
    {
        int lastLoad = currentLoad;
        currentLoad = ShipRefitController.shipRefitController.shipData.GetShipUnitsEquiptLimits();
        int limit = ShipRefitController.shipRefitController.shipData.shipLoadLimit;
        foreach (var VARIABLE in loadSlots)
        {
            VARIABLE.gameObject.SetActive(false);
        }
        for (int i = 0; i < limit; i++)
        {
            UtilsClass.CreateResourcesByLowUse(loadSlots, loadSlotContent, FilePath.loadLimitSlot);
        }

        int temp = 0;

        // Example: with lastLoad 2, currentLoad 3 and limit 5, the third slot met brings the count
        // to 3, which is above 2, so it plays the fill effect. The last two slots are empty, and
        // since 3 is not below 2 they play nothing. With lastLoad 3 and currentLoad 1, the second
        // and third slots met play the empty effect.
        for (int i = loadSlots.Count - 1; i >= 0; i--)
        {
            if (loadSlots[i].gameObject.activeSelf)
            {
                if (temp < currentLoad)
                {
                    loadSlots[i].color = loadLmitSprite_load;
                    temp++;
                    if (temp > lastLoad)
                    {
                        loadSlots[i].transform.GetChild(0).gameObject.SetActive(true);
                        Singleton<UIManager>.Instance().ImageEffect(loadSlots[i],1.3f,.5f);
                    }
                }
                else
                {
                    loadSlots[i].color = loadLmitSprite_empty;
                    if (temp < lastLoad)
                    {
                        loadSlots[i].transform.GetChild(1).gameObject.SetActive(true);
                        Singleton<UIManager>.Instance().ImageEffect(loadSlots[i],1.3f,.5f);
                    }
                    temp++;
                }
            }
        }
        // The translation is a format string that receives "current/limit", for example "3/5".
        loadLimit.text = string.Format(LeanLocalization.GetTranslationText("InventoryPanel/LoadLimit"), currentLoad + "/" + limit);
    }

    /// <summary>
    /// 物品栏物品刷新
    /// </summary>
    void ItemRefresh(ItemUnit itemUnit)
    {
        // Finds the cell holding this exact item, turns its grid to the page containing it and
        // plays the equip effect. The page is index / 5 + 1, so cell 7 is on page 2. Type 1
        // searches the cannon cells and any other Type searches the support cells. An item held by
        // no cell does nothing.
        if (itemUnit.unitData.GetData().Type == 1)
        {
            for (int i = 0; i < cannonCells.Count; i++)
            {
                if (cannonCells[i].itemUnit == itemUnit)
                {
                    var newPage = i / 5 + 1;
                    if (newPage != cannonPage)
                    {
                        cannonPage = newPage;
                        RefreshCannonInventory();
                    }
                    cannonCells[i].VFXEffectEquipt(.5f);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < supportCells.Count; i++)
            {
                if (supportCells[i].itemUnit == itemUnit)
                {
                    var newPage = i / 5 + 1;
                    if (newPage != supportPage)
                    {
                        supportPage = newPage;
                        RefreshSupportInventory();
                    }
                    supportCells[i].VFXEffectEquipt(.5f);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 战舰界面物品栏刷新
    /// </summary>
    public void RefreshCannonInventory()
    {
        // Both branches bind cell i to item i for every existing cell that has an item, then hide
        // all cells. The else branch also adds one new cell for each item beyond the current cell
        // count. Cells past the item count keep their old binding but stay hidden.
        if (cannonCells.Count >= itemCannons.Count)
        {
            for (int i = 0; i < cannonCells.Count; i++)
            {
                if (i < itemCannons.Count)
                {
                    //给他设了父物体之后scale会变化
                    cannonCells[i].transform.SetParent(cannonLayout.transform);
                    cannonCells[i].Refresh(itemCannons[i]);
                }
                cannonCells[i].gameObject.SetActive(false);
            }
            //多余的Cell对象隐藏
        }
        else
        {
            int i = 0;
            for (; i < cannonCells.Count; i++)
            {
                if(i < itemCannons.Count)
                {
                    //给他设了父物体之后scale会变化
                    cannonCells[i].transform.SetParent(cannonLayout.transform);
                    cannonCells[i].Refresh(itemCannons[i]);
                }
                cannonCells[i].gameObject.SetActive(false);
            }
            for (; i < itemCannons.Count; i++)
            {
                // Each new cell is parented with worldPositionStays false and given scale one. It
                // is then initialised with its item, its image is tagged UnitClick, and it stays
                // hidden until the page pass below.
                ItemCell temp = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.unitCell).GetComponent<ItemCell>();
                cannonCells.Add(temp);
                temp.transform.SetParent(cannonLayout.transform, false);
                temp.transform.localScale = Vector3.one;
                temp.Init(itemCannons[i],true,ShowDir.up);
                temp.itemImage.tag = "UnitClick";
                cannonCells[i].gameObject.SetActive(false);
            }
        }
        // RefreshCannonPage must run first so cannonPage is clamped before the range is worked
        // out. Otherwise a page past the end after items are removed would leave every cell
        // hidden.
        RefreshCannonPage();
        // Example: 12 items on page 3 give start 10 and end 15, clamped to 12, so cells 10 and 11
        // are shown.
        int start = (cannonPage - 1) * 5;
        int end = start + 5;
        if (itemCannons.Count <= end)
            end = itemCannons.Count;
        //启用当前页面对应的Cell对象
        for (int i = start; i < end; i++)
        {
                cannonCells[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 战舰界面物品栏刷新
    /// </summary>
    public void RefreshSupportInventory()
    {
        // Same steps as RefreshCannonInventory, applied to the support items, cells, page and
        // layout.
        if (supportCells.Count >= itemSupports.Count)
        {
            //多余的Cell对象隐藏
            for (int i = 0; i < supportCells.Count; i++)
            {
                if (i < itemSupports.Count)
                {
                    //给他设了父物体之后scale会变化
                    supportCells[i].transform.SetParent(supportLayout.transform);
                    supportCells[i].Refresh(itemSupports[i]);
                }
                supportCells[i].gameObject.SetActive(false);
            }

        }
        else
        {
            int i;
            for (i = 0; i < supportCells.Count; i++)
            {
                if (i < itemSupports.Count)
                {
                    //给他设了父物体之后scale会变化
                    supportCells[i].transform.SetParent(supportLayout.transform);
                    supportCells[i].Refresh(itemSupports[i]);
                }
                supportCells[i].gameObject.SetActive(false);
            }
            for (; i < itemSupports.Count; i++)
            {
                ItemCell temp = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.unitCell).GetComponent<ItemCell>();
                supportCells.Add(temp);
                temp.transform.SetParent(supportLayout.transform, false);
                temp.transform.localScale = Vector3.one;
                temp.Init(itemSupports[i],true,ShowDir.up);
                temp.itemImage.tag = "UnitClick";
                supportCells[i].gameObject.SetActive(false);
            }
        }
        RefreshSupportPage();
        int start = (supportPage - 1) * 5;
        int end = start + 5;
        if (itemSupports.Count <= end)
            end = itemSupports.Count;
        //启用当前页面对应的Cell对象
        for (int i = start; i < end; i++)
        {
                supportCells[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 物品栏刷新
    /// </summary>
    public void RefreshInventory()
    {
        // Skipped while the panel's own object is inactive.
        if (!gameObject.activeSelf)
            return;
        RefreshCannonInventory();
        RefreshSupportInventory();
    }
    /// <summary>
    /// 物品栏拖拽战舰模块回调
    /// </summary>
    public void OnDrop(BaseEventData baseEventData)
    {
        // Acts only while a ship unit is being dragged. If CheckEquitedToItem allows it, the
        // unit's data goes back to ItemManager and the ship slot is emptied. Otherwise a notice is
        // shown, without the load-limit error object that OnClick turns on.
        if (ShipUnitVisual.draggingShipCell != null)
        {
            if (ShipUnitVisual.draggingShipCell.CheckEquitedToItem())
            {
                Singleton<ItemManager>.Instance().ToItem(ShipUnitVisual.draggingShipCell.unitData);
                ShipUnitVisual.draggingShipCell.EquipShipUnit(null,true);
            }
            else
            {
                Singleton<UIManager>.Instance().ShowTips("InventoryPanel/Notice/Title", "InventoryPanel/Notice/Des");
            }
        }
        
    }
    
    /// <summary>
    /// 物品栏点击战舰模块回调
    /// </summary>
    /// <param name="baseEventData"></param>
    public void OnClick(BaseEventData baseEventData)
    {
        // Click form of OnDrop. A refusal goes through CheckEquiptFail, and in either outcome the
        // drop event is raised with this event data.
        if (ShipUnitVisual.draggingShipCell != null)
        {
            if (ShipUnitVisual.draggingShipCell.CheckEquitedToItem())
            {
                Singleton<ItemManager>.Instance().ToItem(ShipUnitVisual.draggingShipCell.unitData);
                ShipUnitVisual.draggingShipCell.EquipShipUnit(null,true);
            }
            else
            {
                CheckEquiptFail();
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.drop, baseEventData);
        }
    }
    
    /// <summary>
    /// Also the handler for equiptUnitFail events. It shows the notice and turns on the load-limit
    /// error object.
    /// </summary>
    public void CheckEquiptFail()
    {
        Singleton<UIManager>.Instance().ShowTips("InventoryPanel/Notice/Title", "InventoryPanel/Notice/Des");
        if (!loadLimitError.activeSelf)
        {
            loadLimitError.SetActive(true);
        }
    }

    #endregion
    
    #region 页面切换
    /// <summary>
    /// Five items per page, with at least one page. 0 items give (-1)/5 = 0 under C# integer
    /// division, so 1 page; 5 items give 1 page; 6 give 2.
    /// </summary>
    int GetCannonMaxPage()
    {
        return (itemCannons.Count - 1) / 5 + 1;
    }
    int GetSupportMaxPage()
    {
        return (itemSupports.Count - 1) / 5 + 1;
    }
    /// <summary>
    /// Clamps cannonPage to the last page, hides the pager when there is only one page, and writes
    /// "page/max".
    /// </summary>
    void RefreshCannonPage()
    {
        int max = GetCannonMaxPage();
        if (cannonPage > max)
        {
            cannonPage = max;
        }

        if (max == 1)
        {
            cannonPageObject.SetActive(false);
        }
        else
        {
            cannonPageObject.SetActive(true);
        }
        cannonPageText.text = $"{cannonPage}/{max}";
    }

    void RefreshSupportPage()
    {
        int max = GetSupportMaxPage();
        if (supportPage > max)
        {
            supportPage = max;
        }
        
        if (max == 1)
        {
            supportPageObject.SetActive(false);
        }
        else
        {
            supportPageObject.SetActive(true);
        }
        supportPageText.text = $"{supportPage}/{max}";
    }
    
    
    /// <summary>
    /// Gamepad only. Reselects the last cell in the list that is active in the hierarchy, which
    /// after a refresh is the last cell of the new page.
    /// </summary>
    private void PageChangeSelect(List<ItemCell> itemCells)
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad))
            return;
        ButtonExtension target = null;
        foreach (var VARIABLE in itemCells)
        {
            if (VARIABLE.gameObject.activeInHierarchy)
            {
                target = VARIABLE.buttonExtension;
            }
        }
        if(target != null)
            Singleton<UIControllerManager>.Instance().ReselectSelectable(target);
    }
    #endregion
    /// <summary>
    /// The pager buttons step one page and clamp to 1 or the maximum, rebuild that grid, move
    /// gamepad focus and raise inventoryPage. The last two names toggle the upgrade side area.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "CannonLeft":
                cannonPage--;
                if (cannonPage <= 1)
                {
                    cannonPage = 1;
                }

                RefreshCannonInventory();
                PageChangeSelect(cannonCells);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.inventoryPage);
                break;
            case "CannonRight":
                cannonPage++;
                int cannonMax = GetCannonMaxPage();
                if (cannonPage > cannonMax)
                {
                    cannonPage = cannonMax;
                }

                RefreshCannonInventory();
                PageChangeSelect(cannonCells);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.inventoryPage);
                break;
            case "SupportLeft":
                supportPage--;
                if (supportPage <= 1)
                {
                    supportPage = 1;
                }

                RefreshSupportInventory();
                PageChangeSelect(supportCells);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.inventoryPage);
                break;
            case "SupportRight":
                supportPage++;
                int supportMax = GetSupportMaxPage();
                if (supportPage > supportMax)
                {
                    supportPage = supportMax;
                }

                RefreshSupportInventory();
                PageChangeSelect(supportCells);
                Singleton<EventCenter>.Instance().EventTrigger(EventName.inventoryPage);
                break;
            case "OpenButton":
                OpenUpgrade();
                break;
            case "CloseButton":
                CloseUpgrade();
                break;
        }
    }

    /// <summary>
    /// Slides the side area open by tweening a factor from 0 to 1 over 0.5 s, so minWidth goes from
    /// 35 to 195. The open button is disabled at once and the close button is enabled only on
    /// completion, so the toggle cannot be pressed mid-slide.
    /// </summary>
    public void OpenUpgrade()
    {
        if (openAndCloseMoveTween != null)
            return;
        openAndCloseLayoutElement.gameObject.SetActive(true);
        float minWidth = 0;
        openAndCloseMoveTween = DOTween.To(() => minWidth, end => minWidth = end, 1, .5f)
            .SetEase(Ease.OutCirc)
            .OnUpdate((() =>
            {
                openAndCloseLayoutElement.minWidth = 35 + 160 * minWidth;
            })).OnComplete(() =>
            {
                openButton.gameObject.SetActive(false);
                closeButton.gameObject.SetActive(true);
                closeButton.interactable = true;
                openAndCloseMoveTween = null;
                upgradeSlot.SetActive(true);
                // The upgrade slot only turns on at completion, and PointEnterShow ignores calls
                // while it is inactive, so hovered units are previewed here. The ship cell is
                // previewed first and then the item cell; if both exist, the item cell's preview
                // is the one left showing.
                if (ShipUnitVisual.targetShipCell != null&& ShipUnitVisual.targetShipCell.unitData != null)
                {
                    PointEnterShow(ShipUnitVisual.targetShipCell.unitData);
                }
                if (ItemCell.targetItemCell != null && ItemCell.targetItemCell.itemUnit != null)
                {
                    PointEnterShow(ItemCell.targetItemCell.itemUnit.unitData);
                }
            });
        openButton.interactable = false;
    }

    /// <summary>
    /// Reverse of OpenUpgrade. The slot is hidden first, then minWidth tweens from 195 back to 35.
    /// </summary>
    private void CloseUpgrade()
    {
        if (openAndCloseMoveTween != null)
            return;
        upgradeSlot.SetActive(false);
        float minWidth = 1;
        openAndCloseMoveTween = DOTween.To(() => minWidth, end => minWidth = end, 0, .5f).SetEase(Ease.OutCirc)
            .OnUpdate((() =>
            {
                openAndCloseLayoutElement.minWidth = 35 + 160 * minWidth;
            })).OnComplete(() =>
            {
                closeButton.gameObject.SetActive(false);
                openButton.gameObject.SetActive(true);
                openButton.interactable = true;

                openAndCloseMoveTween = null;
            });
        
        closeButton.interactable = false;
    }

    /// <summary>
    /// Works only while the upgrade slot is visible. CloneUp gives the upgraded data, and null
    /// means there is no preview. The tip is rebuilt and the info box is parked at x 2000 while
    /// Delay runs. Any earlier Delay is stopped first so only one can move the box.
    /// </summary>
    private void PointEnterShow(UnitData unitData)
    {
        if(!upgradeSlot.activeInHierarchy)
            return;

        var upgradeUnitdata = UnitData.CloneUp(unitData);
        if(upgradeUnitdata == null)
            return;
        upgradeInfo.SetActive(true);
        upgradeShowCell.Refresh(upgradeUnitdata);
        upgradeItemtips.transform.localPosition = posOffset;
        upgradeItemtips.Clear();
        upgradeItemtips.CreateTip(upgradeUnitdata,ShowDir.right,null);
        if (delayCoroutine != null)
            StopCoroutine(delayCoroutine);
        upgradeInfo.transform.localPosition = new Vector3(2000, 0);
        delayCoroutine = StartCoroutine(Delay());
        currentUnitData = unitData;
    }

    /// <summary>
    /// Turns the tip's vertical and horizontal components off and back on across one end of frame,
    /// then waits another. After that it moves the box back to the origin and keeps the tip inside
    /// the canvas area.
    /// </summary>
    IEnumerator Delay()
    {
        upgradeItemtips.vertical.enabled = false; 
        foreach (var VARIABLE in upgradeItemtips.tipsList)
        {
            VARIABLE.horizontal.enabled = false;
        }
        
        yield return StaticTool.waitForEndOfFrame;
        upgradeItemtips.vertical.enabled = true;
        foreach (var VARIABLE in upgradeItemtips.tipsList)
        {
            VARIABLE.horizontal.enabled = true;
        }
        yield return StaticTool.waitForEndOfFrame;
        upgradeInfo.transform.localPosition = Vector3.zero;
        Singleton<UIManager>.Instance().UIAreaLimit(upgradeItemtips,Singleton<UIManager>.Instance().canvas.transform);
    }

    /// <summary>
    /// Ignores exits for any unit other than the one last previewed. Leaving an old unit after
    /// entering a new one therefore keeps the new preview.
    /// </summary>
    private void PointExitHide(UnitData unitData)
    {
        if (currentUnitData != unitData)
            return;
        if (delayCoroutine != null)
            StopCoroutine(delayCoroutine);
        upgradeInfo.SetActive(false);
        upgradeInfo.transform.localPosition = Vector3.zero;
    }

    #region 海盗、新世界
    /// <summary>
    /// Hides corePanel; EventOff shows it again.
    /// </summary>
    public void EventOn()
    {
        corePanel.SetActive(false);
    }
    
    public void EventOff()
    {
        corePanel.SetActive(true);
    }

    #endregion

    #region 契约

    /// <summary>
    /// Core changes are skipped while the panel object is inactive. Additions pass the changed
    /// object to corePanel.Refresh.
    /// </summary>
    private void RefreshCoreAdd(object target)
    {
        if (!gameObject.activeSelf)
            return;
        corePanel.Refresh(target);
    }
    private void RefreshCoreRemove(object target)
    {
        if (!gameObject.activeSelf)
            return;
        //target为契约
        corePanel.Refresh(null);
    }

    /// <summary>
    /// Reuses the first inactive entry in coreInfos. Only when none is free does it get a new one
    /// from ResourcesManager, parent it under coreInfoContent at scale one and add it to the pool.
    /// The text goes to the first TextMeshProUGUI among the entry's children.
    /// </summary>
    public void CreateCoreInfo(string translated)
    {
        foreach (var VARIABLE in coreInfos)
        {
            if (!VARIABLE.gameObject.activeSelf)
            {
                VARIABLE.GetComponentInChildren<TextMeshProUGUI>().text = translated;
                VARIABLE.Show();
                return;
            }
        }
        BasePanel temp = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.coreInfo).GetComponent<BasePanel>();
        temp.GetComponentInChildren<TextMeshProUGUI>().text = translated;
        temp.transform.SetParent(coreInfoContent.transform,false);
        temp.transform.localScale = Vector3.one;
        coreInfos.Add(temp);
        temp.Show();
    }

    #endregion
}
