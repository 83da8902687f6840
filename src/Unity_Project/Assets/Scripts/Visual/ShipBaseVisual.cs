/*
 * Builds and maintains a ship's on-screen cells. ShipBaseVisual walks the ship grid, loads an
 * empty-cell or unit prefab for each cell, attaches a unit controller chosen by the ship
 * controller's runtime type, then places the ship model and the HP bar panel. ShipCell holds
 * per-cell data and checks the ship's load limit when units are equipped. Its changes raise grid
 * events, and ShipBaseVisual answers each with a self-removing listener that destroys and rebuilds
 * that cell's object. ShipCellVisual is the drop target shown on cells during drags: it tints its
 * effect by whether the dragged unit fits and hands clicks or drops to the static drag state in
 * ShipUnitVisual and ItemCell.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class ShipBaseVisual
{
    public ShipBaseController shipController;
    protected ShipData shipData;
    public HPBarPanel barPanel;
    public ShipModController shipMod;

    /// <summary>
    /// shipData must be assigned before InitShipVisual, because the grid walk, model placement and
    /// HP bar all read it; shipController is assigned inside InitShipVisual instead.
    /// </summary>
    public ShipBaseVisual(ShipBaseController shipController, ShipData shipData)
    {
        this.shipData = shipData;
        InitShipVisual(shipController);
    }

    public virtual void InitShipVisual(ShipBaseController shipController)
    {
        this.shipController = shipController;

        // Cells and units are built first, then the model, then the HP bar. Each built cell also
        // registers its own grid-change listener.
        shipData.grid.TraversalGridContent(LoadShipCell);

        // Player ship models are mirrored (isFlip true) and enemy models are not; ship data of any
        // other type gets no model.
        if (shipData is PlayerShipData)
        {
            SetMod(((PlayerShipData)shipData).dataShip.ModPath, true);
        }
        else if (shipData is EnemyShipData)
        {
            SetMod(((EnemyShipData)shipData).dataShip.ModPath, false);
        }
        InitHPBar();
    }

    /// <summary>
    /// A None cell gets no object and no change listener, so later grid changes at that coordinate
    /// are not rebuilt by this class.
    /// </summary>
    protected virtual void LoadShipCell(ShipCell shipCell)
    {
        switch (shipCell.shipCellStatus)
        {
            case ShipCellStatus.None:
                break;
            case ShipCellStatus.Empty:
                CreateCell(shipCell);
                break;
            case ShipCellStatus.Equipped:
                CreateUnit(shipCell);
                break;
        }
    }

    protected GameObject CreateCell(ShipCell shipCell)
    {
        GameObject cell = ResourcesManager.Instance().Load<GameObject>(FilePath.shipCellResources);
        // Child index 1 of the ship controller is the shared parent for cells, units and the ship
        // model.
        cell.transform.SetParent(shipController.transform.GetChild(1));
        // Example: coor (2,3) with a grid center offset of (0.5,0.5) gives local (2.5,3.5), plus
        // the ship's origin offset; the prefab's own z is kept.
        SetShipCellLocalTransform(cell, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x, 
            shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);
        shipCell.obj = cell;
        AddChangeCellListener(shipCell);
        return cell;
    }

    protected GameObject CreateUnit(ShipCell shipCell)
    {
        GameObject unit = ResourcesManager.Instance().Load<GameObject>(FilePath.shipUnitResources);
        unit.transform.SetParent(shipController.transform.GetChild(1));

        SetShipCellLocalTransform(unit, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x, 
            shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);
  
        // The unit controller type follows the ship controller type. Player and enemy units also
        // run their skill's OnInitController; refit and show ships get the base ShipUnitController
        // without it.
        if (shipController is PlayerShipController)
        {
            PlayerShipUnitController unitController = unit.AddComponent<PlayerShipUnitController>();
            shipController.shipUnitControllers.Add(unitController);
            unitController.InitShipUnit(shipController as PlayerShipController, shipCell);
            unitController.skill.OnInitController(unitController);
        }
        if (shipController is EnemyShipController)
        {
            EnemyShipUnitController unitController = unit.AddComponent<EnemyShipUnitController>();
            shipController.shipUnitControllers.Add(unitController);
            unitController.InitShipUnit(shipController as EnemyShipController, shipCell);
            unitController.skill.OnInitController(unitController);
        }

        //ShipShowController || ShipRefitController
        if (shipController is ShipRefitController || shipController is ShipShowController)
        {
            ShipUnitController unitController = unit.AddComponent<ShipUnitController>();
            shipController.shipUnitControllers.Add(unitController);
            unitController.InitShipUnit(shipController, shipCell);
        }

        // Storing the object on the cell is what lets DestroyCell find and remove it on the next
        // rebuild.
        shipCell.obj = unit;

        AddChangeCellListener(shipCell);
        return unit;
    }

    /// <summary>
    /// The model is loaded from FilePath.shipMod + modPath. If the loaded object has no
    /// ShipModController, shipMod stays null and nothing is positioned or flipped.
    /// </summary>
    public void SetMod(string modPath, bool isFlip)
    {
        shipMod = ResourcesManager.Instance()
            .Load<GameObject>(FilePath.shipMod + modPath)
            .GetComponent<ShipModController>();

        if (shipMod == null)
        {
            return;
        }
        shipMod.transform.SetParent(shipController.transform.GetChild(1));
        // Centers the model on the ship center in x and y, keeps its own z, and shifts it by the
        // origin offset and the grid's cell center offset, the same offsets the cells use.
        shipMod.transform.localPosition = new Vector3(shipData.GetShipCenter().x, shipData.GetShipCenter().y,
            shipMod.transform.localPosition.z) * 1f + shipData.GetOrigionOffset() +shipData.grid.cellSizeCenterOffset;

        if (isFlip)
            shipMod.transform.localScale = Utils.UtilsClass.oneXnega;
    }

    /// <summary>
    /// Only x and y are replaced; z is kept so layering set on the prefab survives.
    /// </summary>
    public static void SetShipCellLocalTransform(GameObject cell, ShipData shipData, float x, float y)
    {
        cell.transform.localPosition = new Vector3(x, y, cell.transform.localPosition.z) + shipData.GetOrigionOffset();
    }

    protected void InitHPBar()
    {
        GameObject HPPanel = ResourcesManager.Instance().Load<GameObject>(FilePath.shipHPBarPanel);
        // Passing false keeps the panel's prefab-local layout relative to the canvas instead of
        // preserving its world position.
        HPPanel.transform.SetParent(shipController.shipCanvas.transform,false);
        HPBarPanel barPanel = HPPanel.GetComponent<HPBarPanel>();
        barPanel.Init(this, shipData, shipController);
        // The casts are direct, so playerflag must agree with the actual shipData type:
        // PlayerShipData when true, EnemyShipData otherwise.
        if (shipController.playerflag)
        {
            HPPanel.GetComponentInChildren<LeanLocalizedTextMeshProUGUI>().TranslationName = ((PlayerShipData)shipData).dataShip.Name;
        }
        else
        {
            HPPanel.GetComponentInChildren<LeanLocalizedTextMeshProUGUI>().TranslationName = ((EnemyShipData)shipData).dataShip.Name;
        }

        if (shipController is EnemyShipController)
        {
            EnemyShipController enemyShipController = shipController as EnemyShipController;
            // The break display is only set up for enemy controllers that have a break system.
            if (enemyShipController.breakSystem != null)
            {
                barPanel.SetBreak(enemyShipController.breakSystem);
            }
        }
        SetMoveCell();

        //交換要顯示傳送點
        if (shipController.shipData.shipType == ShipType.Exchange)
        {
            // Only a PlayerExchangeShipController is passed to the panel; any other controller of
            // an exchange ship passes null.
            if (shipController is PlayerExchangeShipController)
            {
                barPanel.SetExchangeCell(shipController as PlayerExchangeShipController);
            }
            else
            {
                barPanel.SetExchangeCell(null);
            }
        }
    }

    /// <summary>
    /// Player ships always show the move cell. Enemy ships show it only when
    /// Define.defineValue.enemyMoveCell is above zero, and other controllers get nothing.
    /// </summary>
    public void SetMoveCell()
    {
        if (shipController is PlayerShipController)
        {
            barPanel.SetMoveCell(shipController as PlayerShipController);
            return;
        }
        else if(shipController is EnemyShipController && Define.defineValue.enemyMoveCell > 0)
        {
            barPanel.SetMoveCell(shipController as EnemyShipController);
            return;
        }
    }

    public void AddChangeCellListener(ShipCell shipCell)
    {
        // The delegate is declared first so the lambda can capture it and unregister itself.
        Action<GridMap<ShipCell>.OnGridContentChangedEventArgs> action = null;
        action = e =>
        {
            // Every grid change reaches every listener; only the one for the changed coordinate
            // acts.
            if(e.x == shipCell.coor.x && e.y == shipCell.coor.y) { 
                DestroyCell(shipCell);
                // Rebuilding through LoadShipCell registers a new listener via
                // CreateCell/CreateUnit, so removing this old delegate afterwards still leaves one
                // live listener for the cell.
                LoadShipCell(shipCell);
                if (shipCell.unitData != null)
                {
                    EquiptVFX(shipCell);
                    // The reselect runs as a coroutine on MonoManager so that selection moves to
                    // the newly built object.
                    Singleton<MonoManager>.Instance().StartCoroutine(Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(shipCell.obj));
                }
                shipData.grid.RemoveListener(action);
            }
        };
        shipData.grid.AddListener(action);

    }

    /// <summary>
    /// Relies on shipCell.shipUnitController being set. It spawns the equip effect on that unit and
    /// tints it by rarity: values 0, 1 and 2 have colors, and any other rarity keeps the effect's
    /// own color.
    /// </summary>
    public static void EquiptVFX(ShipCell shipCell)
    {
        UnityEngine.VFX.VisualEffect unitDash = Singleton<UIManager>.Instance()
                    .VFXEffect("UnitEquiptDash", shipCell.shipUnitController.transform, Vector3.zero, 2).GetComponent<UnityEngine.VFX.VisualEffect>();
        switch (shipCell.unitData.GetData().Rare)
        {
            case 0:
                unitDash.SetVector4("Color", RareColor.rareColor_0);
                break;
            case 1:
                unitDash.SetVector4("Color", RareColor.rareColor_1);
                break;
            case 2:
                unitDash.SetVector4("Color", RareColor.rareColor_2);
                break;
        }
    }

    /// <summary>
    /// A null cell is ignored. The unit controller is taken out of the ship's list before the
    /// object is destroyed, so the list never keeps a controller whose object is gone.
    /// </summary>
    public void DestroyCell(ShipCell shipCell)
    {
        if (shipCell != null)
        {
            if(shipCell.shipUnitController != null)
            {
                shipController.shipUnitControllers.Remove(shipCell.shipUnitController);
                shipCell.shipUnitController = null;
            }

            if (shipCell.obj != null)
            {
                MonoManager.Instance().Destroy(shipCell.obj);
            }
            shipCell.obj = null;
        }
    }
}

/// <summary>
/// Fields marked JsonIgnore are not serialized by LitJson, so after deserialization shipData must
/// be restored through Init before GetGrid or any limit check is used.
/// </summary>
public class ShipCell
{
    public Vector2Int coor;
    public UnitData unitData;
    public ShipCellStatus shipCellStatus;
    [LitJson.Extensions.JsonIgnore]
    public ShipData shipData;
    [LitJson.Extensions.JsonIgnore]
    public ShipUnitController shipUnitController;
    [LitJson.Extensions.JsonIgnore]
    public ShipCellAsset shipCellAsset;
    [LitJson.Extensions.JsonIgnore]
    public GameObject obj;
    public ShadowDir shadowDir;

    public ShipCell() { }

    public ShipCell(ShipData shipData, Vector2Int coor, ShipCellAsset shipCellAsset, ShipCellStatus shipCellStatus) 
    { 
        this.shipData = shipData;
        this.coor = coor;
        this.shipCellStatus = shipCellStatus;
        this.shipCellAsset = shipCellAsset;
        this.shadowDir = shipCellAsset.shadowDir;

        // unitData is created only for a positive unitID; otherwise it stays null whatever status
        // was passed in.
        if (shipCellAsset.unitID > 0)
        {
            this.unitData = new UnitData(shipCellAsset.unitID, shipCellAsset.unitLv);
        }
    }

    public void Init(ShipData shipData)
    {
        this.shipData = shipData;
    }

    public GridMap<ShipCell> GetGrid()
    {
        return shipData.grid;
    }

    /// <summary>
    /// A null target always passes, and so does a unit already equipped on this ship. For an empty
    /// cell the new total must stay within shipLoadLimit. Example: limit 10, total 8, current unit
    /// 3: a target of 5 gives 8+5-3=10 and passes, and a target of 6 gives 11 and fails.
    /// </summary>
    public bool CheckEquipable(UnitData target)
    {
        if (target != null)
        {
            //如果是原裝備的，直接給裝上
            if (shipData.CheckUnitIsEquipted(target))
            {
                return true;
            }

            int totalEquiptLimits = shipData.GetShipUnitsEquiptLimits();
            //local空位檢查
            if (unitData == null)
            {
                //用還沒放上unit的totalEquiptLimits+unit.GetEquiptLimit去判斷是否比shipLoadLimit小
                if (totalEquiptLimits + target.GetEquiptLimit() <= shipData.shipLoadLimit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            int nowEquiptLimit = unitData.GetEquiptLimit();
            int elseEquiptLimit = target.GetEquiptLimit();

            //target裝上後不會超過
            if (totalEquiptLimits + elseEquiptLimit - nowEquiptLimit <= shipData.shipLoadLimit)
            {
                return true;
            }

            return false;
        }

        return true;
    }

    //檢查主控台，並回饋超過負重時給的訊息
    public bool CheckEquipableByRealEquip(UnitData target)
    {
        // Same result as CheckEquipable, plus the equiptUnitFail event when the unit does not fit.
        bool check = CheckEquipable(target);

        if (!check)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
        }

        return check;
    }

    //檢查將unitData拔出是否超過shipData負重
    public bool CheckEquitedToItem()
    {
        // Tells whether the ship would be within its limit once this cell's unit is removed.
        // Example: total 12, limit 10, unit cost 3 gives 9, which passes. For an empty cell the
        // current total itself is tested.
        int totalEquiptLimits = shipData.GetShipUnitsEquiptLimits();
        if (unitData != null)
        {
            if (totalEquiptLimits - unitData.GetEquiptLimit() <= shipData.shipLoadLimit)
            {
                return true;
            }
        }
        else
        {
            if (totalEquiptLimits <= shipData.shipLoadLimit)
            {
                return true;
            }
        }

        return false;
    }


    //此API忽略LimitCost
    public void EquipShipUnitIgnoreLimit(UnitData target)
    {
        if (target != null)
        {
            if (unitData == null)
            {
                shipCellStatus = ShipCellStatus.Equipped;
                unitData = target;
            }
            else
            {
                shipCellStatus = ShipCellStatus.Equipped;
                unitData = target;
            }
        }
        else
        {
            shipCellStatus = ShipCellStatus.Empty;
            unitData = null;
        }

        if (shipData.grid != null)
        {
            shipData.grid.TriggerGridObjectChanged(coor.x, coor.y);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnit);
        }
    }

    /// <summary>
    /// Reads the total from this cell's shipData but removes units from ShipDatasManager's current
    /// player ship. Each pass moves one equipped unit with a positive cost to the inventory and
    /// recurses.
    /// </summary>
    private void CheckLimitOver()
    {
        int totalEquiptLimits = shipData.GetShipUnitsEquiptLimits();
        if (totalEquiptLimits > shipData.shipLoadLimit)
        {
            //如果unitCost還是大於限制，先找一個為裝備的unit放到Item中
            ShipCell removableUnitShipCell = null;
            foreach (ShipCell shipCell in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
            {
                // Zero-cost units are skipped because removing them would not lower the total, and
                // picking one would recurse without progress.
                if(shipCell.unitData != null && shipCell.unitData.GetEquiptLimit() > 0){
                removableUnitShipCell = shipCell;
                    break;
                }
            }

            if (removableUnitShipCell != null)
            {
                //移除removableUnitShipCell
                removableUnitShipCell.shipCellStatus = ShipCellStatus.Empty;
                //如果達到裝卸上線了，直接把打上裝卸失敗的訊息
                Singleton<ItemManager>.Instance().AddItem(removableUnitShipCell.unitData);
                removableUnitShipCell.unitData = null;
                Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
                if (shipData.grid != null)
                {
                    shipData.grid.TriggerGridObjectChanged(removableUnitShipCell.coor.x, removableUnitShipCell.coor.y);
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnit);
                }
                // Recursion stops once the total is within the limit or no positive-cost unit is
                // left. Example: limit 10, total 14, first unit cost 3 leaves 11, so a second unit
                // is removed.
                CheckLimitOver();
            }
        }
    }

    /// <summary>
    /// When update is false, the grid change event is suppressed, so no visual rebuild happens, but
    /// equiptUnit still fires. A failed check fires equiptUnitFail and returns before either event.
    /// </summary>
    public void EquipShipUnit(UnitData target, bool update = true)
    {
        if (target != null)
        {
            int totalEquiptLimits = shipData.GetShipUnitsEquiptLimits();
            //超過負重平衡可能因為penalty改變，因此如果原始ship的unitcost>limit是動態平衡超過的，強制移除
            if (target == unitData && totalEquiptLimits > shipData.shipLoadLimit)
            {
                shipCellStatus = ShipCellStatus.Empty;
                //如果達到裝卸上線了，直接把打上裝卸失敗的訊息
                Singleton<ItemManager>.Instance().AddItem(unitData);
                unitData = null;
                Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
                if (shipData.grid != null)
                {
                    if (update)
                    {
                        shipData.grid.TriggerGridObjectChanged(coor.x, coor.y);
                    }
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnit);
                }
                CheckLimitOver();
                return;
            }

            //local空位檢查
            if (unitData == null)
            {
                //用還沒放上unit的totalEquiptLimits+unit.GetEquiptLimit去判斷是否比shipLoadLimit小
                if (totalEquiptLimits + target.GetEquiptLimit() <= shipData.shipLoadLimit)
                {
                    shipCellStatus = ShipCellStatus.Equipped;
                    unitData = target;
                }
                else
                {
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
                    return;
                }
            }
            else
            {
                // A target already equipped elsewhere is swapped in with no limit check. The
                // previous unitData is overwritten here, and this method does not add it to
                // ItemManager.
                if (UnitData.IsEquipted(target))
                {
                    shipCellStatus = ShipCellStatus.Equipped;
                    unitData = target;
                }
                else
                {
                    int selfEquiptLimit = unitData.GetEquiptLimit();
                    int elseEquiptLimit = target.GetEquiptLimit();
                    if (totalEquiptLimits + elseEquiptLimit - selfEquiptLimit <= shipData.shipLoadLimit)
                    {
                        shipCellStatus = ShipCellStatus.Equipped;
                        unitData = target;
                    }
                    else
                    {
                        Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnitFail);
                        return;
                    }
                }
            }

        }
        else
        {
            shipCellStatus = ShipCellStatus.Empty;
            unitData = null;
        }

        if (shipData.grid != null)
        {
            if (update)
            {
                shipData.grid.TriggerGridObjectChanged(coor.x, coor.y);
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.equiptUnit);
        }
    }

    /// <summary>
    /// Clears the cell without firing any grid or equip event, so the visuals are not rebuilt by
    /// this call.
    /// </summary>
    public void RemoveShipUnitController()
    {
        shipCellStatus = ShipCellStatus.Empty;
        unitData = null;
        shipUnitController = null;
    }

    /// <summary>
    /// MemberwiseClone is shallow: the copy shares unitData, shipData, the controller and obj with
    /// the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

public class ShipCellVisual : MonoBehaviour
{
    public UnityEngine.VFX.VisualEffect ve;
    public ButtonExtension buttonExtension;

    private ShipCell shipCell;
    private bool playerflag;
    private ShipBaseController shipController;

    public EventTrigger eventTrigger;

    /// <summary>
    /// The color restored when the pointer leaves; Awake and each exit reset it to equiptBlue.
    /// </summary>
    private Color enterColor;
    public string hoverSound = "Button/Button_Hover_5";

    void Awake()
    {
        enterColor = RareColor.equiptBlue;
    }

    /// <summary>
    /// The drag listeners added here are removed in OnDestroy. Clicks and Drop events both go to
    /// OnEnd.
    /// </summary>
    public void Init(ShipBaseController shipController, ShipCell shipCell, bool playerflag)
    {
        this.shipCell = shipCell;
        this.shipController = shipController;
        this.playerflag = playerflag;

        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragBegin, OnDragBegin);
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragEnd, OnDragEnd);

        buttonExtension.AddOnClick(OnEnd);
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);

        Utils.UtilsClass.SetEventTrigger(EventTriggerType.Drop, eventTrigger, OnEnd);
    }

    private void OnEnd(BaseEventData baseEventData)
    {
        OnEnd();
    }

    /// <summary>
    /// Sets this cell as the drop target, then calls the drag source's end handler with a fresh
    /// PointerEventData so the source does the actual move. A ship-unit drag takes precedence over
    /// an item drag.
    /// </summary>
    private void OnEnd()
    {
        if (ShipUnitVisual.draggingShipCell != null)
        {
            ShipUnitVisual.targetShipCell = shipCell;
            if (ShipUnitVisual.draggingShipCell.shipUnitController != null && ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual != null)
            {
                ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(
                    new PointerEventData(UnityEngine.EventSystems.EventSystem.current)
                );
            }
        }
        else if (ItemCell.draggingItemCell != null)
        {
            ShipUnitVisual.targetShipCell = shipCell;
            ItemCell.draggingItemCell.OnDragEnd(new PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        }
    }

    /// <summary>
    /// The exchange variant sends hover to the exchange controller, uses select and deselect to set
    /// the target, and on click handles only ship-unit drags, with no null check on the dragged
    /// unit's controller or visual. It starts visible only while a unit is dragged during an
    /// exchange preview.
    /// </summary>
    public void InitExchange(ShipBaseController shipController, ShipCell shipCell, bool playerflag)
    {
        this.shipCell = shipCell;
        this.shipController = shipController;
        this.playerflag = playerflag;

        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragBegin, OnDragBegin);
        Singleton<EventCenter>.Instance().AddEventListener<object, UnitData>(EventName.dragEnd, OnDragEnd);

        buttonExtension.AddPointEnter(OnPointEnterExchange);
        buttonExtension.AddPointExit(OnPointExitExchange);
        buttonExtension.AddOnSelect(OnSelecting);
        buttonExtension.AddOnDeselect(OnDeselecting);
        buttonExtension.AddOnClick(() => {
            if (ShipUnitVisual.draggingShipCell != null)
            {
                ShipUnitVisual.targetShipCell = shipCell;
                ShipUnitVisual.draggingShipCell.shipUnitController.shipUnitVisual.OnEndDrag(
                new PointerEventData(UnityEngine.EventSystems.EventSystem.current)
                );
            }
        });

        if (ShipUnitVisual.draggingShipCell != null && Singleton<PreviewManager>.Instance().isExchanging)
        {
            ve.gameObject.SetActive(true);
            buttonExtension.gameObject.SetActive(true);
        }
        else
        {
            ve.gameObject.SetActive(false);
            buttonExtension.gameObject.SetActive(false);
        }
    }

    private void OnDragBegin(object item, UnitData unitData)
    {
        // Enemy cells never react to drags.
        if (!playerflag)
            return;

        buttonExtension.gameObject.SetActive(true);
        // Calling OnDeselect(null) clears any selection state the button kept from before the
        // drag.
        buttonExtension.OnDeselect(null);
        ve.gameObject.SetActive(true);

        // Blue marks a cell where the dragged unit fits the load limit, red one where it does not.
        if (shipCell.CheckEquipable(unitData))
        {
            ve.SetVector4("Color", RareColor.equiptBlue);
        }
        else
        {
            ve.SetVector4("Color", RareColor.equiptRed);
        }
    }

    private void OnDragEnd(object item, UnitData unitData)
    {
        if (!playerflag)
            return;

        ve.gameObject.SetActive(false);
        buttonExtension.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragBegin, OnDragBegin);
        Singleton<EventCenter>.Instance().RemoveEventListener<object, UnitData>(EventName.dragEnd, OnDragEnd);
    }

    public void OnPointEnter()
    {
        // The current color is saved before the yellow hover tint so that exit can restore blue or
        // red. Outside a drag nothing changes.
        if (Singleton<DragManager>.Instance().isDragging)
        {
            enterColor = ve.GetVector4("Color");
            ve.SetVector4("Color", RareColor.equiptYellow);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + hoverSound, false);
        }
    }

    public void OnPointExit()
    {
        // Restores the saved color, which is blue when nothing was saved, then resets the saved
        // color to blue.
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

    public void OnSelecting()
    {
        if (ShipUnitVisual.draggingShipCell != null || ItemCell.draggingItemCell != null)
        {
            ShipUnitVisual.targetShipCell = shipCell;
        }
    }

    public void OnDeselecting()
    {
        // Only clears the target when it is this cell, so leaving one cell does not wipe a
        // selection made on another.
        if (ShipUnitVisual.targetShipCell == shipCell)
        {
            ShipUnitVisual.targetShipCell = null;
        }
    }

    /// <summary>
    /// The controller must be a PlayerExchangeShipController; with any other type the `as` cast
    /// yields null.
    /// </summary>
    public void OnPointEnterExchange()
    {
        (shipController as PlayerExchangeShipController).TeleportPointerEnterShipCell(shipCell);
    }

    public void OnPointExitExchange()
    {
        (shipController as PlayerExchangeShipController).TeleportPointerExitShipCell(shipCell);
    }
}
