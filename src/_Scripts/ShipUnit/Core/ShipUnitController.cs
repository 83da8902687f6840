/*
 * Drives one ship unit on a battle grid: it links the unit to its ship and cell, builds its power
 * slots and optional skill from the unit data, and loads energy into those slots as power data.
 * InitShipUnit must run first, in the order references, data, visual, listeners. Every load,
 * removal and buff operation has a preview twin that writes to preview fields and preview lists
 * instead of the committed ones. The event center's previewStart, previewEndPre and previewEndOver
 * events snapshot the slot list, restore it and undo preview buffs, then re-sort the slots.
 * Result-check actions are registered per ResultStatus and kept in a dictionary.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Utils;

/// <summary>
/// Unit component that keeps slots, power, buffs and preview state for one cell of a ship.
/// </summary>
public class ShipUnitController : MonoBehaviour
{
    /// <summary>
    /// Fetched in Awake, so it is available before InitShipUnit and before AddListener uses its
    /// buttonExtension.
    /// </summary>
    public ShipUnitVisual shipUnitVisual { get; protected set; }
    /// <summary>
    /// Read through the cell each time, so it throws if shipCell has not been assigned yet.
    /// </summary>
    public Vector2Int coor { get { return shipCell.coor; } }

    /// <summary>
    /// Assigned from the cell in InitRef, which replaces any value set earlier.
    /// </summary>
    public UnitData unitData;
    public ShipCell shipCell;
    public ShipData shipData { get; private set; }
    public ShipBaseController shipController { get; protected set; }

    /// <summary>
    /// Recomputed in InitShipUnitSlot: true only when the unit type maps to ShipUnitTag.Cannon.
    /// </summary>
    public bool powerable = true;

    /// <summary>
    /// Live slot list. Several methods replace it with a newly sorted list, so code that keeps the
    /// old list reference will not see later changes.
    /// </summary>
    public List<ShipUnitSlot> unitSlots = new List<ShipUnitSlot>();

    public ShipUnitTag shipUnitTag;
    /// <summary>
    /// Snapshot of the slot references taken at previewStart and copied back at previewEndPre. This
    /// undoes slots that a preview added or removed. State inside each slot object is not restored
    /// by the copy.
    /// </summary>
    public List<ShipUnitSlot> unitSlotsChache = new List<ShipUnitSlot>();
    public ShipUnitSkill skill;
    public ShipUnitSkillActiveHandler shipUnitSkillActiveHandler;
    /// <summary>
    /// Created fresh in InitData. It holds committed and preview power and gives the added-power
    /// total.
    /// </summary>
    public PowerDataContainer powerDataContainer;
    //裝備效果
    public DynamicValue<ResultStatus> resultCheck;
    /// <summary>
    /// Maps each result status to the actions registered for it. The same action can be listed more
    /// than once.
    /// </summary>
    public Dictionary<ResultStatus, List<Action<DamageMaker>>> resultActionDic = new Dictionary<ResultStatus, List<Action<DamageMaker>>>();
    #region 層狀效果
    /// <summary>
    /// applied effect on this ship
    /// </summary>
    public List<Buff> buffs { get; protected set; } = new List<Buff>();
    /// <summary>
    /// preview applying buff
    /// </summary>
    public List<Buff> buffAddPreviews { get; protected set; } = new List<Buff>();
    /// <summary>
    /// preview remove buff
    /// </summary>
    public List<Buff> buffRemovePreviews { get; protected set; } = new List<Buff>();
    #endregion
    /// <summary>
    /// Invoked near the end of OnDestroy, after buffs, listeners and slots are torn down.
    /// </summary>
    public Action destroyCallback;
    public bool destroying = false;
    public bool destroyed = false;
    /// <summary>
    /// When false, LoadEnergy refuses the load and raises inactiveLoad, and LoadEnergyPreview
    /// returns false without any event.
    /// </summary>
    public bool shipUnitActive = true;

    /// <summary>
    /// Lets an enemy-owned unit pass CheckLoadFlag and so show load previews.
    /// </summary>
    public bool enemyLoadable = false;

    //prefabriacteble component
    private Dictionary<string, GameObject> particalDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Cache the visual component early, since InitShipUnit and the hover handlers rely on it.
    /// </summary>
    private void Awake()
    {
        shipUnitVisual = GetComponent<ShipUnitVisual>();
    }

    /// <summary>
    /// InitRef must run before InitData because InitData reads unitData, which InitRef copies from
    /// the cell. The name lookup dereferences GetData(), so a unit whose data is missing fails here
    /// even though InitData only logs that case.
    /// </summary>
    public virtual void InitShipUnit(ShipBaseController shipController, ShipCell shipCell)
    {
        InitRef(shipController, shipCell);
        InitData();
        gameObject.name = unitData.GetData().Name;
        shipUnitVisual.InitShipUnitVisual(this, shipController.playerflag);
        AddListener();
    }

    public void InitRef(ShipBaseController shipController, ShipCell shipCell)
    {
        this.shipController = shipController;

        this.shipCell = shipCell;
        // Back-link so the cell can reach the unit that occupies it.
        shipCell.shipUnitController = this;

        shipData = shipController.shipData;
        unitData = shipCell.unitData;
    }

    public void InitData()
    {
        // Built before the null-data check, so a unit with missing data still has a container that
        // the power methods can use.
        powerDataContainer = new PowerDataContainer(this);
        powerDataContainer.InitListener();
        // With no data row, the id and level are logged and neither slots nor skill are created.
        if (unitData.GetData() == null)
        {
            DebugLog.Log("ID:" + unitData.id.ToString());
            DebugLog.Log("LV:" + unitData.lv.ToString());
            return;
        }
        InitShipUnitSlot();
        AddSkill();
    }

    #region event
    /// <summary>
    /// Subscribes to the shared clear and preview events. RemoveListener undoes the event-center
    /// part, and OnDestroy calls it.
    /// </summary>
    public void AddListener()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.clearLoad, ClearSlot);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewPre);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewEndOver, OnStartPreviewOver);

        // Hovering the unit starts a preview via ShowSkillHover, and leaving it re-checks the
        // preview.
        shipUnitVisual.buttonExtension.AddPointEnter(ShowSkillHover);
        shipUnitVisual.buttonExtension.AddPointExit(HideSkillHover);
    }

    public void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.clearLoad, ClearSlot);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewPre);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewEndOver, OnStartPreviewOver);
    }
    #endregion
    #region SlotFunvtuib
    /// <summary>
    /// Builds one slot per rarity value that GetSlotsRares returns for the unit data. The slots are
    /// appended to any already in the list.
    /// </summary>
    public void InitShipUnitSlot()
    {
        shipUnitTag = (ShipUnitTag)unitData.GetData().Type;
        if (shipUnitTag == ShipUnitTag.Cannon)
            powerable = true;
        else
            powerable = false;
        int[] slots = UnitData.GetSlotsRares(unitData).ToArray();
        foreach (var item in slots)
        {
            unitSlots.Add(new ShipUnitSlot(item, this));
        }
    }
    #endregion

    #region skillfunction
    /// <summary>
    /// Resolves the skill class by the type name taken from SkillPath, creates it by reflection and
    /// initialises it with this unit. An empty or null path leaves skill unchanged.
    /// </summary>
    public void AddSkill()
    {
        DataShipUnit unitinfo = unitData.GetData();
        if (unitinfo != null)
        {
            if (unitinfo.SkillPath != null && unitinfo.SkillPath != "")
            {
                Type t = Type.GetType(FilePath.GetNameWithPath(unitinfo.SkillPath));
                if (t == null)
                    Debug.LogError(FilePath.GetNameWithPath(unitinfo.SkillPath) + " Path is Invalid");
                this.skill = Activator.CreateInstance(t) as ShipUnitSkill;
                this.skill.Init(this, unitinfo, shipData);
            }
        }


    }
    /// <summary>
    /// Same reflection path as AddSkill(), but it reads the skill path from the given data instead
    /// of this unit's own data.
    /// </summary>
    public void AddSkill(DataShipUnit dataShipUnit)
    {
        if (dataShipUnit != null)
        {
            if (dataShipUnit.SkillPath != null && dataShipUnit.SkillPath != "")
            {
                Type t = Type.GetType(FilePath.GetNameWithPath(dataShipUnit.SkillPath));
                if (t == null)
                    Debug.LogError(FilePath.GetNameWithPath(dataShipUnit.SkillPath) + " Path is Invalid");
                this.skill = Activator.CreateInstance(t) as ShipUnitSkill;
                this.skill.Init(this, dataShipUnit, shipData);
            }
        }


    }

    #endregion
    #region PowerFunction
    public int GetUnitPowerAddedTotal()
    {
        return powerDataContainer.GetUnitPowerAddedTotal();
    }
    #endregion
    #region skillfuntion
    /// <summary>
    /// Overwrites the current skill with one built from the given data. An empty path keeps the old
    /// skill.
    /// </summary>
    public void ReplaceSkill(DataShipUnit data)
    {
        if (data != null)
        {
            if (data.SkillPath != null && data.SkillPath != "")
            {
                Type t = Type.GetType(FilePath.GetNameWithPath(data.SkillPath));
                if (t == null)
                    Debug.LogError(FilePath.GetNameWithPath(data.SkillPath) + " Path is Invalid");
                this.skill = Activator.CreateInstance(t) as ShipUnitSkill;
                this.skill.Init(this, shipData, data);
            }
        }
    }

    #endregion
    #region SlotFunction
    /// <summary>
    /// A PowerAdded entry first ensures a Buff_PowerAdded buff exists. AddBuff reuses an existing
    /// one, so repeated loads never stack copies. A PowerExtra entry that is not self-removing is
    /// also listed in the container's clearDatas.
    /// </summary>
    public void LoadPower(PowerData powerData, bool selfRemove = false)
    {
        if (powerData.powerDataType == PowerDataType.PowerAdded)
        {
            this.AddBuff<Buff_PowerAdded>();
        }
        powerDataContainer.AddPowerData(powerData);
        if (!selfRemove)
        {
            switch (powerData.powerDataType)
            {
                case PowerDataType.Power:
                    break;
                case PowerDataType.PowerExtra:
                    powerDataContainer.clearDatas.Add(powerData);
                    break;
                case PowerDataType.PowerAdded:
                    break;
                default:
                    break;
            }

        }
        // Raised after the container holds the data, so listeners can read the updated totals.
        Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerToContainer, powerData);
    }

    public void LoadPowerPreview(PowerData powerData)
    {

        // Clamps a negative amount so the added-power total cannot go below zero. With a total of
        // 3 and powerAdded of -5, powerAdded becomes -3. This changes the passed object itself.
        if (powerData.powerAdded < 0)
        {
            int total = powerDataContainer.GetUnitPowerAddedTotal();
            if (total + powerData.powerAdded < 0)
            {
                powerData.powerAdded = -total;
            }
        }
        if (powerData.powerDataType == PowerDataType.PowerAdded)
        {
            this.AddBuff<Buff_PowerAdded>();

        }
        powerDataContainer.AddPowerDataPreview(powerData);

        Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerToContainerPreview, powerData);
    }

    public void RemovePower(PowerData powerData)
    {
        powerDataContainer.RemovePowerData(powerData);
    }
    public void RemovePowerPreview(PowerData powerData)
    {
        powerDataContainer.RemovePowerDataPreview(powerData);
    }

    /// <summary>
    /// Tries the slots in list order, and the first slot whose Load succeeds receives the energy. A
    /// normal load fills the slot's powerData and lights its visual. An empty-slot load is appended
    /// to emptyDatas and leaves the slot free. The ref variable that Load can set becomes the
    /// data's slot and also picks the failure tip.
    /// </summary>
    public PowerData LoadSlot(EnergyData energyData)
    {
        if (!energyData.energyDataLoadInfo.loadable)
            return null;
        ShipUnitSlot shipUnitSlot = null;
        for (int i = 0; i < unitSlots.Count; i++)
        {
            if (unitSlots[i].Load(energyData, ref shipUnitSlot))
            {
                PowerData powerData = new PowerData(energyData.power, energyData.powerColor);
                if (!energyData.energyDataLoadInfo.emptySlot)
                {
                    unitSlots[i].powerData = powerData;
                    unitSlots[i].slotVisual.OnLoad(powerData.powerColor);
                }
                else
                {
                    unitSlots[i].emptyDatas.Add(powerData);
                }
                powerData.from = energyData;
                powerData.slot = shipUnitSlot;
                LoadPower(powerData);
                // The slotLoad event is raised only for the player's ship.
                if (shipController.playerflag)
                {
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.slotLoad);
                }
                return powerData;
            }
        }
        // On failure, a tip appears only for energy dragged from a power controller. A slot
        // reported through the ref parameter gives the colour notice, and no slot gives the
        // no-slot notice.
        if (energyData.powerController != null && energyData.energyDataLoadInfo.loadable)
        {
            if (shipUnitSlot != null)
                Singleton<UIManager>.Instance().ShowTips("BattlePanel/Notice/ColorTitle", "BattlePanel/Notice/ColorDes");
            else
                Singleton<UIManager>.Instance().ShowTips("BattlePanel/Notice/NoSlotTitle", "BattlePanel/Notice/NoSlotDes");
        }
        return null;
    }
    /// <summary>
    /// Mirrors LoadSlot but writes only powerDataPreview or emptyDatasPreview, raises no slotLoad
    /// event and shows no tips.
    /// </summary>
    public PowerData LoadSlotPreview(EnergyData energyData)
    {
        if (!energyData.energyDataLoadInfo.loadable)
            return null;
        ShipUnitSlot shipUnitSlot = null;
        for (int i = 0; i < unitSlots.Count; i++)
        {
            if (unitSlots[i].LoadPreview(energyData, ref shipUnitSlot))
            {
                PowerData powerData = new PowerData(energyData.power, energyData.powerColor);
                if (!energyData.energyDataLoadInfo.emptySlot)
                {
                    unitSlots[i].powerDataPreview = powerData;
                    unitSlots[i].slotVisual.OnLoadPreview();
                }
                else
                {
                    unitSlots[i].emptyDatasPreview.Add(powerData);
                }
                powerData.from = energyData;
                powerData.slot = shipUnitSlot;
                LoadPowerPreview(powerData);
                return powerData;
            }
        }
        return null;
    }
    /// <summary>
    /// Runs on the clearLoad event. A slot's committed power leaves only when it is marked
    /// isClearBySlot.
    /// </summary>
    public void ClearSlot()
    {
        foreach (ShipUnitSlot slot in unitSlots)
        {
            if (slot.powerData != null)
            {
                if (slot.powerData.isClearBySlot)
                    RemoveSlotPower(slot.powerData);
            }
         
            // An entry flagged endTurn survives this clear once: its flag is reset and it is kept.
            // On the next clear it is removed if isClearBySlot, and that case is the only one
            // where the lambda returns true.
            slot.emptyDatas.ListRemoveByAction((empty) =>
            {
                if(empty.endTurn)
                {
                    empty.endTurn = false;
                    return false;
                }    
                else if (empty.isClearBySlot)
                {
                    powerDataContainer.RemovePowerData(empty);
                    return true;
                }
                return false;
            });
            
        }
    }
    /// <summary>
    /// Iterates unitSlots with foreach, so the callback must not add or remove slots.
    /// </summary>
    public void UnitsSlotFunc(Action<ShipUnitSlot> callback)
    {
        foreach (ShipUnitSlot item in unitSlots)
        {
            callback(item);
        }
    }

    /// <summary>
    /// Counts slots without committed powerData. Slots holding only empty-slot entries still count
    /// as empty.
    /// </summary>
    public int GetEmptySlotNum()
    {
        int num = 0;
        UnitsSlotFunc((slot) =>
        {
            if (slot.powerData == null)
            {
                num++;
            }
        });
        return num;
    }

    /// <summary>
    /// A slot counts here only if it has neither committed nor preview data.
    /// </summary>
    public int GetEmptySlotNumPreview()
    {
        int num = 0;
        UnitsSlotFunc((slot) =>
        {
            if (slot.powerData == null && slot.powerDataPreview == null)
            {
                num++;
            }
        });
        return num;
    }

    /// <summary>
    /// Exact match: an unfilled slot whose rarity equals the colour's integer value.
    /// </summary>
    public bool CheckLoadableEqualColor(PowerColor powerColor)
    {
        foreach (ShipUnitSlot item in unitSlots)
        {
            if (item.powerData == null && item.rare == (int)powerColor)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An unfilled slot accepts the colour when its rarity is at most the colour's value. For
    /// example, colour value 2 fits slots of rarity 0, 1 or 2.
    /// </summary>
    public bool CheckLoadable(PowerColor powerColor)
    {
        foreach (ShipUnitSlot item in unitSlots)
        {
            if (item.powerData == null && item.rare <= (int)powerColor)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A slot counts as loaded when it has committed powerData or at least one empty-slot entry.
    /// </summary>
    public int GetLoadedSlotNum()
    {
        int num = 0;
        UnitsSlotFunc((slot) =>
       {
           if (slot.powerData != null || slot.emptyDatas.Count>0)
           {
               num++;
           }
       });
        return num;
    }
    public int GetLoadedSlotNumPreview()
    {
        int num = 0;
        UnitsSlotFunc((slot) =>
        {
            if (slot.powerData != null || slot.powerDataPreview != null || slot.emptyDatas.Count > 0 || slot.emptyDatasPreview.Count>0)
            {
                num++;
            }
        });
        return num;
    }
    /// <summary>
    /// PowerColor.Empty means any colour and uses the uncoloured count. Otherwise only committed
    /// powerData of that colour is counted, and empty-slot entries are ignored.
    /// </summary>
    public int GetLoadedSlotNum(PowerColor powerColor)
    {
        if (powerColor == PowerColor.Empty)
        {
            return GetLoadedSlotNum();
        }
        int num = 0;
        UnitsSlotFunc((slot) =>
        {
            if (slot.powerData != null)
            {
                if (slot.powerData.powerColor == powerColor)
                {
                    num++;
                }
            }
        });
        return num;
    }

    /// <summary>
    /// Returns a new list of committed slot power. Empty-slot entries are not included.
    /// </summary>
    public List<PowerData> GetLoadedPowerData()
    {
        List<PowerData> powerDatas = new List<PowerData>();
        UnitsSlotFunc((slot) =>
        {
            if (slot.powerData != null)
            {
                powerDatas.Add(slot.powerData);
            }
        });
        return powerDatas;
    }

    /// <summary>
    /// True only when every slot holds power whose source energy has finished its whole load
    /// sequence. A unit with no slots gives true.
    /// </summary>
    public bool IsLoadedAfterOverAllSlot()
    {
        bool check = true;
        UnitsSlotFunc((slot) =>
        {
            if (slot.powerData == null)
            {
                check = false;
                // This return only ends the callback for this slot. The loop goes on, but check
                // stays false.
                return;
            }
            if (slot.powerData.from == null)
            {
                check = false;
                return;
            }
            if (slot.powerData.from.energyDataLoadInfo == null)
            {
                check = false;
                return;
            }

            if (!slot.powerData.from.energyDataLoadInfo.loadOver)
            {
                check = false;
                return;
            }
        });
        return check;
    }
    /// <summary>
    /// For each slot, committed power takes priority over preview power when the slot is judged.
    /// </summary>
    public bool IsLoadedAfterOverAllSlotPreview()
    {
        bool check = true;
        UnitsSlotFunc((slot) =>
        {
            PowerData powerData = null;
            if (slot.powerData != null)
                powerData = slot.powerData;
            else if (slot.powerDataPreview != null)
                powerData = slot.powerDataPreview;
            if (powerData == null)
            {
                check = false;
                return;
            }
            if (powerData.from == null)
            {
                check = false;
                return;
            }
            if (powerData.from.energyDataLoadInfo == null)
            {
                check = false;
                return;
            }

            if (!powerData.from.energyDataLoadInfo.loadOver)
            {
                check = false;
                return;
            }
        });
        return check;
    }
    #endregion

    #region PowerFunction    
    /// <summary>
    /// Checks run in this order: inactive unit, null energy, then destroyed or queued for removal
    /// on the ship. Only the inactive case raises an event.
    /// </summary>
    public bool LoadEnergy(EnergyData energyData, Action loadSuccessCallback = null)//LoadPowerDataToUnits
    {
        if(!shipUnitActive)
        {
            Singleton<EventCenter>.Instance().EventTrigger<EnergyData,ShipUnitController>(EventName.inactiveLoad,energyData, this);
            return false;
        }
        if(energyData==null)
        {
            return false;
        }    
        // The cast assumes the owning controller is a ShipController, which has the removal queue.
        if(destroyed||(shipController as ShipController).shipUnitControllersRemove.Contains(this))
        {
            return false;
        }   
        // Each attempt gets a new load-info object, so loadOver from an earlier attempt on the
        // same energy cannot leak into this one.
        energyData.energyDataLoadInfo = new EnergyDataLoadInfo();
        PowerData powerData = LoadSlot(energyData);

        if (powerData != null)
        {
            powerData.shipUnitController = this;
           
            if(powerData.from!=null&&powerData.from.powerController!=null)
            {
                 // Records this unit as the last load target only when the energy came from a
                 // power controller.
                 PowerController.lastLoad = this;
            }    
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.loadPower, powerData);
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerLoading, powerData);
            // The caller's callback runs after the loading events and before the loaded events.
            if (loadSuccessCallback != null)
                loadSuccessCallback();
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerLoaded, powerData);
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerLoadedAfter, powerData);
            // Set between powerLoadedAfter and powerLoadedAfterOver. Handlers of the last event,
            // and IsLoadedAfterOverAllSlot, see the load as finished, while earlier handlers do
            // not.
            energyData.energyDataLoadInfo.loadOver = true;
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerLoadedAfterOver, powerData);
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Power_Load");
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Preview form of LoadEnergy. It skips the destroyed and removal-queue checks and plays no
    /// sound.
    /// </summary>
    public bool LoadEnergyPreview(EnergyData energyData, Action loadSuccessCallback = null)//LoadPowerDataToUnits
    {
        if(!shipUnitActive)
        {
            return false;
        }    
        if(energyData==null)
        {
            return false;
        }   
        energyData.energyDataLoadInfo = new EnergyDataLoadInfo();
        PowerData powerData = LoadSlotPreview(energyData);
     
        if (powerData != null)
        {
            powerData.shipUnitController = this;
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.loadPowerPreview, powerData);
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerLoadingPreview, powerData);
            if (loadSuccessCallback != null)
                loadSuccessCallback();
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerLoadedPreview, powerData);
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerLoadedAfterPreview, powerData);
            energyData.energyDataLoadInfo.loadOver = true;
            Singleton<EventCenter>.Instance().EventTrigger<PowerData>(EventName.powerLoadedAfterOverPreview, powerData);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Finds the slot that holds this exact object, removes the data from the container and empties
    /// that one slot.
    /// </summary>
    public void RemoveSlotPower(PowerData powerData)
    {
        foreach (ShipUnitSlot slot in unitSlots)
        {
            if (slot.powerData == powerData)
            {
                powerDataContainer.RemovePowerData(slot.powerData);
                slot.Empty();
                break;
            }
        }
    }
    /// <summary>
    /// A match on committed power removes it from the preview side and empties the slot's preview
    /// state. A match on preview power only drops the slot's preview reference. Only the first
    /// match is handled.
    /// </summary>
    public void RemoveSlotPowerPreview(PowerData powerData)
    {
        foreach (ShipUnitSlot slot in unitSlots)
        {
            if (slot.powerData == powerData)
            {
                powerDataContainer.RemovePowerDataPreview(slot.powerData);
                slot.EmptyPreview();
                break;
            }else if (slot.powerDataPreview == powerData)
            {
                powerDataContainer.RemovePowerDataPreview(slot.powerDataPreview);
                slot.powerDataPreview = null;
                break;
            }
        }
    }
    #endregion
    /// <summary>
    /// Buffs are copied to a separate list before Remove is called, so Remove may change buffs
    /// without breaking the loop.
    /// </summary>
    private void OnDestroy()
    {
        List<Buff> removeBuff = new List<Buff>();
        foreach (var buff in buffs)
        {
            if(buff != null)
                removeBuff.Add(buff);
        }
        foreach (var buff in removeBuff)
        {
            buff.Remove();
        }
        buffs.Clear();
        // Preview-added buffs go through RemoveBuff, which removes only those still present in
        // buffs.
        foreach (var buffPre in buffAddPreviews)
        {
            RemoveBuff(buffPre);
        }
        buffAddPreviews.Clear();
        RemoveListener();
        destroyed = true;
        if (skill != null)
            skill.RemoveListener();
        foreach (var slotR in unitSlots)
        {
            slotR.RemoveListener();
        }
        // The cached slots are also unhooked, in case the snapshot holds slots no longer in
        // unitSlots.
        foreach (var slotC in unitSlotsChache)
        {
            slotC.RemoveListener();
        }
        if (destroyCallback != null)
            destroyCallback();
        if (powerDataContainer != null)
            powerDataContainer.RemoveListener();
    }

    #region hover
    /// <summary>
    /// Shows the hover visual and then tries to start a load or skill preview.
    /// </summary>
    public void ShowSkillHover()
    {
        if (shipUnitVisual == null)
            return;

        shipUnitVisual.OnPointEnter();
        StartPreview();
    }

    public void HideSkillHover()
    {
        if (shipUnitVisual == null)
            return;

        shipUnitVisual.OnPointExit();
        // The return value is ignored here, and only the preview manager's own check runs.
        Singleton<PreviewManager>.Instance().CheckPreview();
    }

    /// <summary>
    /// A preview starts only when this unit passes CheckLoadFlag, the preview manager allows it and
    /// it is the player's turn.
    /// </summary>
    public void StartPreview()
    {
        if (!CheckLoadFlag())
        {
            return;
        }
        if (!Singleton<PreviewManager>.Instance().CheckPreview())
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            // A dragged power controller whose number is shown takes priority and previews loading
            // its energy. Otherwise a usable skill that is not two-step previews its use.
            if (PowerController.draggingPowerController != null && !PowerController.draggingPowerController.hideNum)
            {
                Singleton<PreviewManager>.Instance().StartPreview(() =>
                {
                    LoadEnergyPreview(PowerController.draggingPowerController.energyData);
                },this);
            }

            else if (skill is IUse && skill.Useable() && !(skill is ITwoStepUse))
            {
                Singleton<PreviewManager>.Instance().StartPreview(() =>
                {
                    shipUnitSkillActiveHandler.UsePreview();
                }, this);
            }
        }
    }

    /// <summary>
    /// Keeps the same slot objects, not copies, so only membership and order are saved.
    /// </summary>
    private void OnStartPreviewStart(ShipUnitController shipUnitController)
    {
        unitSlotsChache.Clear();
        foreach (ShipUnitSlot slot in unitSlots)
        {
            unitSlotsChache.Add(slot);
        }
    }

    /// <summary>
    /// Puts back the saved slots, removes buffs added by the preview and re-adds removed copies. It
    /// then clears both lists and the container's preview data before redrawing. The lists are
    /// cleared after the loops, so each loop runs over the full set.
    /// </summary>
    private void OnStartPreviewPre(ShipUnitController shipUnitController)
    {
        unitSlots.Clear();

        foreach (ShipUnitSlot item in unitSlotsChache)
        {
            unitSlots.Add(item);
        }

        foreach (Buff buff in buffAddPreviews)
        {
            RemoveBuff(buff);
        }

        foreach (Buff buff in buffRemovePreviews)
        {
            AddBuff(buff);
        }

        buffAddPreviews.Clear();
        buffRemovePreviews.Clear();

        powerDataContainer.ClearPreview();
        shipUnitVisual.RefreshSlots();
    }

    private void OnStartPreviewOver(ShipUnitController shipUnitController)
    {
        SetDescendingAndVisual();
    }

    /// <summary>
    /// Sorts by rarity first, and within one rarity puts loaded slots before empty ones. Empty
    /// rarity 2 scores 20, loaded rarity 1 scores 15 and loaded rarity 2 scores 25, giving
    /// loaded-2, empty-2, loaded-1.
    /// </summary>
    public void SetDescendingAndVisual()
    {
        if (shipUnitVisual != null)
        {
            unitSlots = unitSlots.OrderByDescending(item =>
            {
                return item.powerData == null && item.powerDataPreview == null ? item.rare * 10 : item.rare * 10 + 5;
            }).ToList();
            shipUnitVisual.RefreshSlotsPostion();
        }
    }


    #endregion
    #region InterateWithControlPower
    /// <summary>
    /// Refused when the unit already has six slots or its data defines no power slots. The new slot
    /// is then placed by a descending rarity sort.
    /// </summary>
    public bool AddSlotInBattle(int rare)
    {
        if (unitSlots.Count >= 6 || unitData.GetData().PowerSlot.Length == 0)
        {
            return false;
        }
        ShipUnitSlot shipUnitSlot = new ShipUnitSlot(rare, this);
        unitSlots.Add(shipUnitSlot);
        unitSlots = unitSlots.OrderByDescending((item) =>
        {
            return item.rare;
        }).ToList();
        shipUnitVisual.RefreshSlots();
        return true;
    }

    /// <summary>
    /// Adds to the live list just like AddSlotInBattle. The previewEndPre restore from the snapshot
    /// is what removes it again.
    /// </summary>
    public bool AddSlotInBattlePreview(int rare)
    {
        if (unitSlots.Count >= 6 || unitData.GetData().PowerSlot.Length == 0)
        {
            return false;
        }
        ShipUnitSlot shipUnitSlot = new ShipUnitSlot(rare, this);
        unitSlots.Add(shipUnitSlot);
        unitSlots = unitSlots.OrderByDescending((item) =>
        {
            return item.rare;
        }).ToList();
        shipUnitVisual.RefreshSlots();
        return true;
    }


    /// <summary>
    /// Removes the first slot with the given rarity. Committed power in that slot is taken out of
    /// the container before the slot is dropped.
    /// </summary>
    public void RemoveSlotInBattle(int rare)
    {
        int count = 0;
        for (int i = 0; i < unitSlots.Count; i++)
        {
            if (unitSlots[i].rare == rare)
            {
                count = i;
                break;
            }
        }
        if (unitSlots.Count > 0)
        {
            if (unitSlots[count].powerData != null)
            {
                powerDataContainer.RemovePowerData(unitSlots[count].powerData);
            }
            unitSlots.RemoveAt(count);
            shipUnitVisual.RefreshSlots();
        }
    }

    /// <summary>
    /// Same slot search as RemoveSlotInBattle, but the slot's power is removed through the preview
    /// path.
    /// </summary>
    public void RemoveSlotInBattlePreview(int rare)
    {
        int count = 0;
        for (int i = 0; i < unitSlots.Count; i++)
        {
            if (unitSlots[i].rare == rare)
            {
                count = i;
                break;
            }
        }
        if (unitSlots.Count > 0)
        {
            if (unitSlots[count].powerData != null)
            {
                powerDataContainer.RemovePowerDataPreview(unitSlots[count].powerData);
            }
            unitSlots.RemoveAt(count);
            shipUnitVisual.RefreshSlots();
        }
    }

    /// <summary>
    /// Drops the slot at index 0, which is the highest-rarity slot whenever the list was last
    /// sorted by the descending sorts above.
    /// </summary>
    public void RemoveSlotInBattle()
    {
        int count = 0;

        if (unitSlots.Count > 0)
        {
            if (unitSlots[count].powerData != null)
            {
                powerDataContainer.RemovePowerData(unitSlots[count].powerData);
            }
            unitSlots.RemoveAt(count);
            shipUnitVisual.RefreshSlots();
        }
    }

    public void RemoveSlotInBattlePreview()
    {
        int count = 0;

        if (unitSlots.Count > 0)
        {
            if (unitSlots[count].powerData != null)
            {
                powerDataContainer.RemovePowerDataPreview(unitSlots[count].powerData);
            }
            unitSlots.RemoveAt(count);
            shipUnitVisual.RefreshSlots();
        }
    }

    /// <summary>
    /// Counts all slots, empty ones included.
    /// </summary>
    public int GetSlotNum()
    {
        return unitSlots.Count;
    }
    #endregion
    #region PrefabComponet
    /// <summary>
    /// Active Partical from skill , and cache in dictionary
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public GameObject ActivePartical(string filePath)
    {
        // The first request for a path loads the object from resources, parents it under this unit
        // with local placement and scale one, and caches it. Later requests only reactivate the
        // cached object.
        if (!particalDic.ContainsKey(filePath))
        {
            GameObject source = Singleton<ResourcesManager>.Instance().Load<GameObject>(filePath);
            source.transform.SetParent(this.transform, false);
            source.transform.localScale = Vector3.one;
            particalDic.Add(filePath, source);
        }
        else
        {
            particalDic[filePath].SetActive(true);
        }
        return particalDic[filePath];
    }

    public void DisablePartical(string filePath)
    {
        // Paths that were never activated are ignored.
        if (!particalDic.ContainsKey(filePath))
        {
            return;
        }
        particalDic[filePath].SetActive(false);
    }
    #endregion

    /// <summary>
    /// GetBuff matches any buff assignable to T. An existing one is re-initialised, not duplicated,
    /// and otherwise a new T is created.
    /// </summary>
    public T AddBuff<T>() where T : Buff, new()
    {
        Buff buff = GetBuff<T>();
        if (buff == null)
        {

            buff = new T() as Buff;
            buff.Init(this);
            buffs.Add(buff);
        }
        else
        {
            buff.Init(this);
            if (!buffs.Contains(buff))
                buffs.Add(buff);
        }
        return buff as T;
    }
    /// <summary>
    /// Initialises the buff each call but lists it only once.
    /// </summary>
    public void AddBuff(Buff buff)
    {
        buff.Init(this);
        if (!buffs.Contains(buff))
            buffs.Add(buff);
    }

    /// <summary>
    /// Creates a preview buff only when none of type T exists. The new buff joins both buffs and
    /// buffAddPreviews so previewEndPre can take it off, and an existing buff is returned
    /// unchanged.
    /// </summary>
    public T AddBuffPreview<T>() where T : Buff, new()
    {
        Buff buff = GetBuff<T>();
        if (buff == null)
        {

            buff = new T() as Buff;
            buff.InitPreview(this);
            buffs.Add(buff);
            buffAddPreviews.Add(buff);
        }

        return buff as T;
    }

    /// <summary>
    /// Only the first buff of type T is asked to remove its preview.
    /// </summary>
    public bool RemoveBuffPreview<T>() where T : Buff, new()
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i] is T)
            {
                (buffs[i] as T).RemovePreview();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first buff assignable to T, or null when none exists.
    /// </summary>
    public T GetBuff<T>() where T : Buff
    {
        foreach (Buff buff in buffs)
        {
            if (buff is T)
                return buff as T;
        }
        return null;
    }
    /// <summary>
    /// Calls Remove on the first buff of type T and reports whether one was found.
    /// </summary>
    public bool RemoveBuff<T>() where T : Buff
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i] is T)
            {
                (buffs[i] as T).Remove();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Buffs not in the list are ignored.
    /// </summary>
    public void RemoveBuff(Buff buff)
    {
        if (buffs.Contains(buff))
            buff.Remove();
    }
    /// <summary>
    /// Works on a copy of the list so each Remove may change buffs during the pass.
    /// </summary>
    public void ClearBuff()
    {
        List<Buff> removeBuffList = new List<Buff>();
        foreach (var item in buffs)
        {
            removeBuffList.Add(item);
        }
        foreach (var item in removeBuffList)
        {
            item.Remove();
        }
    }
    /// <summary>
    /// Creates a new buff of the source's runtime type, looked up by its bare type name, and then
    /// copies the source's values into it.
    /// </summary>
    public void CopyBuff<T>(T src) where T : Buff, new()
    {
        T buff = Activator.CreateInstance(Type.GetType(src.GetType().Name)) as T;
        buff.Init(this);
        buffs.Add(buff);
        buff.CopyValue(src);
    }
    /// <summary>
    /// The copy is initialised as a preview and listed only in buffAddPreviews, not in buffs.
    /// </summary>
    public void CopyBuffAddPreview<T>(T src) where T : Buff, new()
    {
        T buff = Activator.CreateInstance(Type.GetType(src.GetType().Name)) as T;
        buff.InitPreview(this);
        buffAddPreviews.Add(buff);

        buff.CopyValue(src);
    }
    /// <summary>
    /// Stores a full copy of a buff that a preview removes. previewEndPre passes it to AddBuff,
    /// which restores the buff.
    /// </summary>
    public void CopyBuffRemovePreview<T>(T src) where T : Buff, new()
    {
        T buff = Activator.CreateInstance(Type.GetType(src.GetType().Name)) as T;
        buff.Init(this);
        buffRemovePreviews.Add(buff);

        buff.CopyValue(src);
    }
    public void InitResultCheck(ResultStatus resultStatus, Action<DamageMaker> action)//the result check at ever skill in round
    {

        // Both containers are created on first use, so this works even if a field was cleared.
        if (resultActionDic == null)
        {
            resultActionDic = new Dictionary<ResultStatus, List<Action<DamageMaker>>>();
        }
        if (resultCheck == null)
        {
            resultCheck = new DynamicValue<ResultStatus>();
        }

        if (!resultActionDic.ContainsKey(resultStatus))
        {


            resultActionDic.Add(resultStatus, new List<Action<DamageMaker>>());
        }
        // Actions are appended, so registering the same action twice stores it twice.
        resultActionDic[resultStatus].Add(action);

    }
    /// <summary>
    /// Removes one occurrence of the action. An emptied list stays in the dictionary.
    /// </summary>
    public void RemoveResultCheck(ResultStatus resultStatus, Action<DamageMaker> action)
    {
        if (resultActionDic != null)
        {
            if (resultActionDic.ContainsKey(resultStatus))
                resultActionDic[resultStatus].Remove(action);
        }

    }
    //For Enemy can Load
    public bool CheckLoadFlag()
    {
        // Player units always qualify. Enemy units qualify only when enemyLoadable is set.
        if (shipController.playerflag)
            return true;
        else
        {
            if (!shipController.playerflag && enemyLoadable)
                return true;
        }
        return false;
    }
}
