/*
 * Holds the battle logic for one ship unit: it ties a data row (DataShipUnit) to a
 * ShipUnitController and gives skill classes their hooks and query helpers. Init copies the row's
 * args, and OnInitController then wires the skill. That wiring registers battle-result and
 * load-full listeners, adds buffs chosen by marker interfaces, and builds description values that
 * read those buffs. RemoveListener undoes that work once: it removes the power it added,
 * unregisters listeners and removes buffs. The remaining helpers query the own and opposing ship
 * grids, mirroring horizontal directions for enemy units and converting rows between the two
 * ships. They also swap sprites, find model parts, show floating skill text, and clone or copy the
 * skill's dynamic-value fields by reflection.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Capabilities come from which marker interfaces (IWin, ILose, IEqual, ILoadFull, IUse, ICharge,
/// ITriangle, ICountDown, IOverclock, IOverclockTwo) the runtime type implements; each lifecycle
/// method below tests them with is-checks, so an interface only takes effect where one of these
/// methods tests for it.
/// </summary>
[System.Serializable]
public class ShipUnitSkill : BattleSkill, System.ICloneable
{
    /// <summary>
    /// Filled from DataShipUnit.Args by either Init overload; entries are appended without
    /// clearing, so they accumulate if Init runs more than once on one instance.
    /// </summary>
    public List<int> args = new List<int>();
    public ShipUnitController shipUnitController;
    public DataShipUnit dataShipUnit;
    /// <summary>
    /// Keyed by property key from dataShipUnit.Propertys and rebuilt by SignDynamicDesValues; for
    /// the CH, US, CD and OC keys the value comes from the matching buff rather than the data
    /// table.
    /// </summary>
    public Dictionary<string, DynamicValue<int>> dynamicValues = new Dictionary<string, DynamicValue<int>>();
    public List<IDynamicValue> extraArgs = new List<IDynamicValue>();
    /// <summary>
    /// Set by the first RemoveListener call so later calls, including the one from the finalizer,
    /// return at once.
    /// </summary>
    bool removed;
    /// <summary>
    /// When true, RemoveListener calls SelfRemoveListenerBeforeBattleClear instead of the normal
    /// removal of normal skill, battle skill and description values.
    /// </summary>
    protected bool battleClearSelfRemoveListener;
    /// <summary>
    /// Gates every ChangeSprite overload and ChangeShipSprite; when false those calls do nothing.
    /// </summary>
    public bool spriteChangeable = true;


    #region 初始化
    /// <summary>
    /// isPlayer is taken from the runtime type of shipData; this overload also calls
    /// InitNormalSkill after copying args.
    /// </summary>
    public void Init(ShipUnitController shipUnitController, DataShipUnit data, ShipData shipData)
    {
        this.isPlayer = shipData is PlayerShipData;
        this.shipUnitController = shipUnitController;
        this.shipData = shipData;
        this.dataShipUnit = data;
        for (int i = 0; i < dataShipUnit.Args.Length; i++)
        {
            args.Add(dataShipUnit.Args[i]);
        }
        InitNormalSkill();
    }

    /// <summary>
    /// Same as the overload above with the two last parameters swapped, except that it does not
    /// call InitNormalSkill.
    /// </summary>
    public void Init(ShipUnitController shipUnitController, ShipData shipData, DataShipUnit data)
    {
        this.isPlayer = shipData is PlayerShipData;
        this.shipUnitController = shipUnitController;
        this.shipData = shipData;
        this.dataShipUnit = data;
        for (int i = 0; i < dataShipUnit.Args.Length; i++)
        {
            args.Add(dataShipUnit.Args[i]);
        }
    }

    // The power added that the unit loads at init: its "PA" property and one for each AddPowerAdded refit.
    private int GetPowerAdded()
    {
        // A missing "PA" key counts as 0 through GetProperty; e.g. PA 2 with two AddPowerAdded
        // refits gives 4.
        int power = GetProperty("PA");
        foreach (var slotRefitType in shipUnitController.unitData.slotRefitTypes)
        {
            if (slotRefitType == SlotRefitType.AddPowerAdded)
            {
                power++;
            }
        }
        return power;
    }

    /// <summary>
    /// Loads the total as a single PowerAdded PowerData; zero skips loading. RemoveListener
    /// recomputes the same total and removes the first loaded PowerData whose powerAdded equals it,
    /// so the two stay paired only while the PA property and refits are unchanged.
    /// </summary>
    public virtual void OnInitProperty(bool upgrade = false)
    {
        int power = GetPowerAdded();
        if (power != 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, power), false);
        }
    }

    /// <summary>
    /// Base setup runs first, then the result and load-full wiring for whichever marker interfaces
    /// this skill implements.
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        #region 战斗结果
        if (this is IWin || this is ILose || this is IEqual)
        {
            // Checked before this method's own InitResultCheck calls, so the battleResult listener
            // is added only if the controller had no resultCheck when this skill started
            // initialising.
            if (shipUnitController.resultCheck == null)
            {
                Singleton<EventCenter>.Instance().AddEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, CheckBattleResult);
            }
        }
        // Win and lose are mirrored for enemy units: an enemy IWin skill has OnWin registered
        // under ResultStatus.lose, and an enemy ILose skill under ResultStatus.win.
        if (this is IWin)
        {
            shipUnitController.InitResultCheck(isPlayer ? ResultStatus.win : ResultStatus.lose, (this as IWin).OnWin);
        }
        if (this is ILose)
        {
            shipUnitController.InitResultCheck(isPlayer ? ResultStatus.lose : ResultStatus.win, (this as ILose).OnLose);
        }
        if (this is IEqual)
        {
            // Equal results map to OnEqual for both sides with no mirroring.
            shipUnitController.InitResultCheck(ResultStatus.equal, (this as IEqual).OnEqual);
        }
        #endregion

        // Load-full skills listen to both the real and the preview over-load events; each handler
        // filters for this unit's own controller.
        if (this is ILoadFull)
        {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOver, TriggerLoadFull);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOverPreview, TriggerLoadFullPreview);
        }
    }

    /// <summary>
    /// Order matters: shipController must be set before InitBuffs, which reads
    /// shipController.playerflag for the use handler. SignDynamicDesValues must run after InitBuffs
    /// because it reads the charge, use, countdown and overclock buffs that InitBuffs adds.
    /// </summary>
    public virtual void OnInitController(ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
        shipController = shipUnitController.shipController as ShipController;
        InitBattleSkill();
        InitBuffs();
        SignDynamicDesValues();
    }

    public void InitBuffs()
    {
        // IOverclockTwo wins over IOverclock: a skill with both gets an overclock buff initialised
        // with 2, one with only IOverclock gets 1.
        if (this is IOverclock && !(this is IOverclockTwo))
        {
            AddBuff<Buff_Overclock>().InitOverclockNum(1);
        }
        else if (this is IOverclockTwo)
        {
            AddBuff<Buff_Overclock>().InitOverclockNum(2);
        }
        if (this is IUse)
        {
            AddBuff<Buff_Use>();
            // The click handler is created only when the controller has none, so a second IUse
            // skill on the same controller reuses the handler that was initialised with the first
            // skill.
            if (shipUnitController.shipUnitSkillActiveHandler == null)
            {
                // The handler component is added to the unit's button object and its OnClick is
                // hooked onto that button; RemoveBuffs unhooks and destroys it.
                shipUnitController.shipUnitSkillActiveHandler = shipUnitController.shipUnitVisual.buttonExtension.gameObject.AddComponent<ShipUnitSkillActiveHandler>();
                shipUnitController.shipUnitVisual.buttonExtension.AddOnClick(shipUnitController.shipUnitSkillActiveHandler.OnClick);
                shipUnitController.shipUnitSkillActiveHandler.Init(this, shipController.playerflag);
            }
        }
        if (this is ICharge)
        {
            AddBuff<Buff_Charge>();
        }
        if (this is ITriangle)
        {
            AddBuff<Buff_Triangle>();
        }
        if (this is ICountDown)
        {
            AddBuff<Buff_CountDown>();
        }
    }

    /// <summary>
    /// Cleared first so repeated initialisation does not hit duplicate-key errors from
    /// Dictionary.Add; keys not matched below get no entry.
    /// </summary>
    void SignDynamicDesValues()
    {
        dynamicValues.Clear();
        // Keys are snapshotted into a list so the loop can index them alongside Propertys.Count.
        List<string> keys = dataShipUnit.Propertys.Keys.ToList();
        for (int i = 0; i < dataShipUnit.Propertys.Count; i++)
        {
            if (keys[i] == "PA") //能量
            {
                dynamicValues.Add(keys[i], new DynamicValue<int>(dataShipUnit.Propertys["PA"]));
            }
            if (keys[i] == "CH") //充能
            {
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Charge>().countLimit);
            }

            if (keys[i] == "US") //使用
            {
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Use>().countLimit);
            }

            if (keys[i] == "CD") //倒数
            {
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_CountDown>().countLimit);
            }

            // "OC" and "OC1" both map to the top-level overclock count; OC2 and OC3 walk one and
            // two levels down the subOverclock chain.
            if (keys[i] == "OC" || keys[i] == "OC1") //超频
            {
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Overclock>().count);
            }
            if (keys[i] == "OC2") //超频2
            {
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Overclock>().subOverclock.count);
            }
            if (keys[i] == "OC3") //超频3
            {
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Overclock>().subOverclock.subOverclock.count);
            }
            if (keys[i] == "DY") //动态数值
            {
                dynamicValues.Add(keys[i], new DynamicValue<int>(dataShipUnit.Propertys["DY"]));
            }
        }
    }
    void RemoveDynamicDesValues()
    {
        dynamicValues.Clear();
    }

    /// <summary>
    /// Mirrors InitBattleSkill: result and load-full listeners are unregistered for the same
    /// interfaces that registered them.
    /// </summary>
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        #region 战斗结果
        if (this is IWin || this is ILose || this is IEqual)
        {
            Singleton<EventCenter>.Instance().RemoveEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, CheckBattleResult);
        }
        if (this is IWin)
        {
            shipUnitController.RemoveResultCheck(isPlayer ? ResultStatus.win : ResultStatus.lose, (this as IWin).OnWin);
        }
        if (this is ILose)
        {
            shipUnitController.RemoveResultCheck(isPlayer ? ResultStatus.lose : ResultStatus.win, (this as ILose).OnLose);
        }
        if (this is IEqual)
        {
            shipUnitController.RemoveResultCheck(ResultStatus.equal, (this as IEqual).OnEqual);
        }
        // These two resets sit outside every interface check, so removing any ShipUnitSkill clears
        // the controller's result-check state, even one without IWin, ILose or IEqual.
        shipUnitController.resultCheck = null;
        shipUnitController.resultActionDic = null;
        #endregion

        if (this is ILoadFull)
        {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOver, TriggerLoadFull);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOverPreview, TriggerLoadFullPreview);
        }
    }

    /// <summary>
    /// Runs only once per instance. It clears extraArgs, removes the PowerAdded entry, picks the
    /// normal or the self-removal path, and always removes buffs last.
    /// </summary>
    public virtual void RemoveListener()
    {
        if (removed)
        {
            return;
        }
        removed = true;
        extraArgs.Clear();

        int power = GetPowerAdded();
        if (power != 0)
        {
            PowerData powerData = null;
            // Match is by value: the first loaded PowerData whose powerAdded equals the recomputed
            // total is removed, even if another source loaded it.
            foreach (var loaded in shipUnitController.powerDataContainer.GetPowerDatas())
            {
                if (loaded.powerAdded == power)
                {
                    powerData = loaded;
                    break;
                }
            }
            if (powerData != null)
            {
                shipUnitController.powerDataContainer.RemovePowerData(powerData);
            }
        }

        // The normal path removes the normal skill, the battle skill and the description values;
        // the other path leaves that to the subclass override.
        if (!battleClearSelfRemoveListener)
        {
            NormalBattleDynamicRemoves();
        }
        else
        {
            SelfRemoveListenerBeforeBattleClear();
        }

        RemoveBuffs();
    }

    /// <summary>
    /// Removal order: normal skill listeners, then battle skill listeners, then the dynamicValues
    /// dictionary.
    /// </summary>
    protected void NormalBattleDynamicRemoves()
    {
        RemoveNormalSkill();
        RemoveBattleSkill();
        RemoveDynamicDesValues();
    }

    /// <summary>
    /// Empty by default; subclasses that set battleClearSelfRemoveListener provide their own
    /// teardown here.
    /// </summary>
    protected virtual void SelfRemoveListenerBeforeBattleClear()
    {

    }

    public void RemoveBuffs()
    {
        // Only tested against IOverclock; InitBuffs also adds the overclock buff for
        // IOverclockTwo.
        if (this is IOverclock)
        {
            RemoveBuff<Buff_Overclock>();
        }
        if (this is IUse)
        {
            RemoveBuff<Buff_Use>();
            // Unhooks the click, destroys the component and clears the field so a later InitBuffs
            // on this controller creates a fresh handler.
            if (shipUnitController.shipUnitSkillActiveHandler != null)
            {
                shipUnitController.shipUnitVisual.buttonExtension.RemoveOnClick(shipUnitController.shipUnitSkillActiveHandler.OnClick);
                Object.Destroy(shipUnitController.shipUnitSkillActiveHandler);
                shipUnitController.shipUnitSkillActiveHandler = null;
            }
        }
        if (this is ICharge)
        {
            RemoveBuff<Buff_Charge>();
        }
        if (this is ITriangle)
        {
            RemoveBuff<Buff_Triangle>();
        }
        if (this is ICountDown)
        {
            RemoveBuff<Buff_CountDown>();
        }
    }

    /// <summary>
    /// Invoked by the garbage collector; the removed flag makes it a no-op when RemoveListener
    /// already ran.
    /// </summary>
    ~ShipUnitSkill()
    {
        RemoveListener();
    }
    #endregion

    #region 通用
    /// <summary>
    /// Uses the data row's skill name as the floating text.
    /// </summary>
    public void SkillTextFlow()
    {
        SkillTextFlow(dataShipUnit.SkillName);
    }

    /// <summary>
    /// Plays the skill-text sound and spawns floating text at the unit's position, parented to the
    /// unit's transform, with the value 1 passed to CreateTextFlow.
    /// </summary>
    public void SkillTextFlow(string text)
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "SkillTextFlow");
        Singleton<UIManager>.Instance().CreateTextFlow(text, shipUnitController.transform.position, 1f, shipUnitController.transform);
    }

    /// <summary>
    /// Same as above, but forwards the translated flag to the UI manager.
    /// </summary>
    public void SkillTextFlow(string text, bool translated)
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "SkillTextFlow");
        Singleton<UIManager>.Instance().CreateTextFlow(translated, text, shipUnitController.transform.position, 1f, shipUnitController.transform);
    }
    /// <summary>
    /// Special variants use CreateTextFlowSpecial and pass 1.5 instead of 1.
    /// </summary>
    public void SkillTextFlowSpecial()
    {
        SkillTextFlowSpecial(dataShipUnit.SkillName);
    }

    public void SkillTextFlowSpecial(string text)
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "SkillTextFlow");
        Singleton<UIManager>.Instance().CreateTextFlowSpecial(text, shipUnitController.transform.position, 1.5f, shipUnitController.transform);
    }

    public void SkillTextFlowSpecial(string text, bool translated)
    {
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "SkillTextFlow");
        Singleton<UIManager>.Instance().CreateTextFlowSpecial(translated, text, shipUnitController.transform.position, 1.5f, shipUnitController.transform);
    }

    /// <summary>
    /// Buffs live on the controller, so these helpers just delegate; a buff added here is visible
    /// to every skill on the same controller.
    /// </summary>
    protected T AddBuff<T>() where T : Buff, new()
    {
        return shipUnitController.AddBuff<T>();
    }

    protected T AddBuffPreview<T>() where T : Buff, new()
    {
        return shipUnitController.AddBuffPreview<T>();
    }

    protected T GetBuff<T>() where T : Buff
    {
        return shipUnitController.GetBuff<T>();
    }

    protected bool RemoveBuff<T>() where T : Buff
    {
        return shipUnitController.RemoveBuff<T>();
    }

    /// <summary>
    /// Read-only check mirroring Used: player skills need the player's turn, enemy skills skip the
    /// turn check. It needs a Buff_Use (added only for IUse skills), a usable buff, an active unit
    /// and a use count of exactly 0.
    /// </summary>
    public bool Useable()
    {
        Buff_Use buff_Use = GetBuff<Buff_Use>();
        if (isPlayer && Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
            return false;
        if (!buff_Use.useable || !shipUnitController.shipUnitActive)
            return false;
        if (buff_Use.count.Value != 0)
            return false;
        return true;
    }

    /// <summary>
    /// 使用技能，CD清零时返回true，否则返回false
    /// </summary>
    public bool Used()
    {
        // Relies on a Buff_Use being present, which InitBuffs adds only for IUse skills.
        Buff_Use buff_Use = GetBuff<Buff_Use>();
        if (isPlayer && Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
            return false;
        if (!buff_Use.useable || !shipUnitController.shipUnitActive)
            return false;
        if (buff_Use.count.Value == 0)
        {
            // Two-step skills run OnTwoStepUse and play a select sound instead of starting the
            // cooldown, so their cooldown is not touched here.
            if (this is ITwoStepUse)
            {
                (this as ITwoStepUse).OnTwoStepUse();
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Select_3", false, null, true);
                return true;
            }
            OnUseCD();
            return true;
        }
        return false;
    }


    /// <summary>
    /// Preview counterpart of Used: it checks countPreview and calls OnUseCDPreview; for two-step
    /// skills it reports true without calling anything.
    /// </summary>
    public bool UsedPreview()
    {
        Buff_Use buff_Use = GetBuff<Buff_Use>();
        if (isPlayer && Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
            return false;
        if (!buff_Use.useable || !shipUnitController.shipUnitActive)
            return false;
        if (buff_Use.countPreview.Value == 0)
        {
            if (this is ITwoStepUse)
            {
                return true;
            }
            OnUseCDPreview();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every ILoadFull skill receives every unit's over-load event, so the controller comparison
    /// limits it to this unit. The skill fires only when all its slots are loaded after over-load
    /// and LoadFullCheck agrees, then broadcasts loadFull with this controller.
    /// </summary>
    public void TriggerLoadFull(PowerData powerData)
    {
        if (powerData.shipUnitController == shipUnitController && powerData != null && shipUnitController.IsLoadedAfterOverAllSlot() && LoadFullCheck())
        {
            (this as ILoadFull).OnLoadFull();
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFull, shipUnitController, shipUnitController);
        }
    }

    /// <summary>
    /// Preview counterpart of TriggerLoadFull, using the preview slot check, LoadFullCheckPreview
    /// and the loadFullPreview event.
    /// </summary>
    public void TriggerLoadFullPreview(PowerData powerData)
    {
        if (powerData.shipUnitController == shipUnitController && powerData != null && shipUnitController.IsLoadedAfterOverAllSlotPreview() && LoadFullCheckPreview())
        {
            (this as ILoadFull).OnLoadFullPreview();
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFullPreview, shipUnitController, shipUnitController);
        }
    }

    /// <summary>
    /// Does nothing when the controller has no Buff_Use.
    /// </summary>
    protected void OnUseCD()
    {
        Buff_Use buff_Use = GetBuff<Buff_Use>();
        if (buff_Use != null)
        {
            buff_Use.OnUseCD();
        }
    }

    protected void OnUseCDPreview()
    {
        Buff_Use buff_Use = GetBuff<Buff_Use>();
        if (buff_Use != null)
        {
            buff_Use.OnUseCDPreview();
        }
    }

    /// <summary>
    /// Extra conditions for load-full and resonance; the defaults always allow it, and subclasses
    /// override them to add their own rules.
    /// </summary>
    public virtual bool LoadFullCheck()
    {
        return true;
    }

    public virtual bool LoadFullCheckPreview()
    {
        return true;
    }

    public virtual bool ResonateCheck()
    {
        return true;
    }

    /// <summary>
    /// Setting the count to 0 makes Useable and Used pass their count check on the next call.
    /// </summary>
    public void CDReady()
    {
        GetBuff<Buff_Use>().count.Value = 0;
    }

    public void CDReadyPreview()
    {
        GetBuff<Buff_Use>().countPreview.Value = 0;
    }

    /// <summary>
    /// Finds the result row for this unit's y, using the enemy or player lookup by isPlayer.
    /// </summary>
    protected BattleResultInfo GetBattleResultInfo()
    {
        if (!isPlayer)
        {
            return Singleton<BattleManager>.Instance().GetBattleResultInfosByEnemyShipY(shipUnitController.coor.y);
        }
        return Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y);
    }

    /// <summary>
    /// Chooses the lookup from the target's own ship flag rather than this skill's isPlayer, so it
    /// works for units on either ship.
    /// </summary>
    protected BattleResultInfo GetBattleResultInfo(ShipUnitController target)
    {
        if (!target.shipController.playerflag)
        {
            return Singleton<BattleManager>.Instance().GetBattleResultInfosByEnemyShipY(target.coor.y);
        }
        return Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(target.coor.y);
    }

    /// <summary>
    /// True when the given info is the row this unit sits on, compared by reference equality.
    /// </summary>
    protected bool IsBattleInfoLine(BattleResultInfo battleResultInfo)
    {
        if (!isPlayer)
        {
            return Singleton<BattleManager>.Instance().GetBattleResultInfosByEnemyShipY(shipUnitController.coor.y) == battleResultInfo;
        }

        return Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y) == battleResultInfo;
    }

    /// <summary>
    /// Returns null when the ship controller is neither the player nor the enemy type.
    /// </summary>
    protected ShipController OppositeShip()
    {
        if (shipController is PlayerShipController)
        {
            return Singleton<BattleManager>.Instance().enemyShip;
        }
        else if (shipController is EnemyShipController)
        {
            return Singleton<BattleManager>.Instance().playerShip;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The opposing side's grid offset, or 0 for an unknown controller type.
    /// </summary>
    protected int OppositeGridOffset()
    {
        if (shipController is PlayerShipController)
        {
            return Singleton<BattleManager>.Instance().battleEnemyGridOffest;
        }
        else if (shipController is EnemyShipController)
        {
            return Singleton<BattleManager>.Instance().battlePlayerGridOffest;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// This side's grid offset, or 0 for an unknown controller type.
    /// </summary>
    protected int GridOffset()
    {
        if (shipController is PlayerShipController)
        {
            return Singleton<BattleManager>.Instance().battlePlayerGridOffest;
        }
        else if (shipController is EnemyShipController)
        {
            return Singleton<BattleManager>.Instance().battleEnemyGridOffest;
        }
        else
        {
            return 0;
        }
    }

    protected int OppositeShipY()
    {
        // Maps this unit's row onto the opposing ship: the row relative to its own center plus its
        // own offset gives a shared row, which is then moved into the opposing frame. E.g. y 3,
        // own center 2, own offset 1 gives shared row 2; opposing center 4 and offset 0 then give
        // row 6.
        return shipUnitController.coor.y - shipData.GetShipCenter().y + GridOffset() + OppositeShip().shipData.GetShipCenter().y - OppositeGridOffset();
    }

    /// <summary>
    /// Inverse of OppositeShipY for a unit on the opposing ship: with the numbers above, target y 6
    /// gives 6 - 4 + 0 + 2 - 1 = 3.
    /// </summary>
    protected int GetCoorYByOppositeController(ShipUnitController target)
    {
        return target.coor.y - target.shipData.GetShipCenter().y + OppositeGridOffset() + shipData.GetShipCenter().y - GridOffset();
    }

    /// <summary>
    /// Goes through GetDirUnitsByTag with the NoLimit filter, so each call also raises
    /// selectDirUnits.
    /// </summary>
    protected bool IsDir(ShipUnitController shipUnitController, params Vector2Int[] dirs)
    {
        if (GetDirUnitsByTag(ShipUnitTag.NoLimit, dirs).Contains(shipUnitController))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same test against the four orthogonal neighbours.
    /// </summary>
    protected bool IsAound(ShipUnitController shipUnitController)
    {
        if (GetAroundUnitsByTag(ShipUnitTag.NoLimit).Contains(shipUnitController))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The front is the largest x on a player ship and the smallest x on an enemy ship. Units on
    /// this row with the same x do not block, and a row with no other units counts as frontest.
    /// </summary>
    protected bool IsFrontest()
    {
        var shipUnits = GetShipUnitsByLine(shipUnitController.coor.y);
        if (shipController.playerflag)
        {
            foreach (var target in shipUnits)
            {
                if (target.coor.x > shipUnitController.coor.x)
                    return false;
            }
        }
        else
        {
            foreach (var target in shipUnits)
            {
                if (target.coor.x < shipUnitController.coor.x)
                    return false;
            }
        }
        return true;
    }

    private ShipCell GetCellByDir(Vector2Int dir)
    {
        // On a non-player ship, horizontal directions are negated, e.g. Vector2Int.right (1,0)
        // becomes (-1,0); up and down are kept.
        if (!shipUnitController.shipController.playerflag)
        {
            if (dir == Vector2Int.left || dir == Vector2Int.right)
            {
                dir *= -1;
            }
        }

        var naCoor = dir + shipUnitController.coor;
        var result = shipData.grid.GetContent(naCoor.x, naCoor.y);
        // A missing cell and a locked cell both give null.
        if (result != null && result.shipCellStatus != ShipCellStatus.Locked)
        {
            return result;
        }
        return null;
    }

    protected List<ShipCell> GetCellsByDir(params Vector2Int[] dirs)
    {
        List<ShipCell> sCells = new List<ShipCell>();
        for (int i = 0; i < dirs.Length; i++)
        {
            var sCell = GetCellByDir(dirs[i]);
            if (sCell != null && sCell.shipCellStatus != ShipCellStatus.Locked)
            {
                sCells.Add(sCell);
            }
        }
        // Listeners receive the same list instance that is returned, so any change they make to it
        // shows in the result.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.selectDirCells, sCells, shipUnitController, dirs);
        return sCells;
    }

    /// <summary>
    /// Applies the same horizontal mirroring as GetCellByDir and returns null when no unit stands
    /// at the offset coordinate.
    /// </summary>
    private ShipUnitController GetUnitByDir(Vector2Int dir)
    {
        if (!shipUnitController.shipController.playerflag)
        {
            if (dir == Vector2Int.left || dir == Vector2Int.right)
            {
                dir *= -1;
            }
        }
        var naCoor = dir + shipUnitController.coor;
        return shipData.FindShipUnitByCoor(naCoor.x, naCoor.y);
    }

    /// <summary>
    /// Mirrors by the target's ship flag and searches the target's ship, so the directions are
    /// relative to the target rather than this unit.
    /// </summary>
    private ShipUnitController GetTargetUnitByDir(ShipUnitController target, Vector2Int dir)
    {
        if (!target.shipController.playerflag)
        {
            if (dir == Vector2Int.left || dir == Vector2Int.right)
            {
                dir *= -1;
            }
        }
        var naCoor = dir + target.coor;
        return target.shipData.FindShipUnitByCoor(naCoor.x, naCoor.y);
    }

    protected List<ShipUnitController> GetDirUnitsByTag(ShipUnitTag shipUnitTag, params Vector2Int[] dirs)
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        for (int i = 0; i < dirs.Length; i++)
        {
            var shipUnit = GetUnitByDir(dirs[i]);
            if (shipUnit != null)
            {
                shipUnits.Add(shipUnit);
            }
        }
        // The event fires before tag filtering, so listeners see every found unit and may alter
        // the list; afterwards, units whose tag is not contained in shipUnitTag as a flag are
        // removed.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.selectDirUnits, shipUnits, shipUnitTag, shipUnitController, dirs);
        Utils.UtilsClass.ListRemoveByAction(shipUnits, (result) => { return !shipUnitTag.HasFlag(result.shipUnitTag); });
        return shipUnits;
    }

    /// <summary>
    /// 获得周围单位数
    /// </summary>
    protected int GetAroundUnitCount()
    {
        // Counts only the four orthogonal neighbours, so the result is at most 4.
        return GetAroundUnitsByTag(ShipUnitTag.NoLimit).Count;
    }

    /// <summary>
    /// 获得周围空格子数
    /// </summary>
    protected int GetAroundEmptyCellCount()
    {
        // Counts neighbour cells that exist, are not locked and hold no unit; missing or locked
        // cells are left out by GetCellsByDir.
        int result = 0;
        GetAroundCellsAction((shipCell) =>
        {
            if (shipCell.shipUnitController == null)
            {
                result++;
            }
        });
        return result;
    }

    /// <summary>
    /// Unlike GetAroundUnitsByTag, the neighbours are around the given target on its own ship, and
    /// the event reports the target as the origin.
    /// </summary>
    protected List<ShipUnitController> GetTargetAroundUnits(ShipUnitController target, ShipUnitTag shipUnitTag)
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        Vector2Int[] dirs = new Vector2Int[] { Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right };
        for (int i = 0; i < dirs.Length; i++)
        {
            var shipUnit = GetTargetUnitByDir(target, dirs[i]);
            if (shipUnit != null)
            {
                shipUnits.Add(shipUnit);
            }
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.selectDirUnits, shipUnits, shipUnitTag, target, dirs);
        Utils.UtilsClass.ListRemoveByAction(shipUnits, (result) => { return !shipUnitTag.HasFlag(result.shipUnitTag); });
        return shipUnits;
    }

    protected List<ShipUnitController> GetAroundUnitsByTag(ShipUnitTag shipUnitTag)
    {
        // Neighbour order is down, left, right, up, which is the order of the returned list.
        return GetDirUnitsByTag(shipUnitTag, Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up);
    }

    protected void GetDirUnitsAction(System.Action<ShipUnitController> action, ShipUnitTag shipUnitTag, params Vector2Int[] dirs)
    {
        ShipUnitControllersAction(GetDirUnitsByTag(shipUnitTag, dirs), action);
    }

    protected void GetAroundUnitsAction(System.Action<ShipUnitController> action, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit)
    {
        ShipUnitControllersAction(GetDirUnitsByTag(shipUnitTag, Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up), action);
    }

    protected void GetAroundCellsAction(System.Action<ShipCell> action)
    {
        ShipCellsAction(GetCellsByDir(Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up), action);
    }

    /// <summary>
    /// Skips null entries before invoking the action.
    /// </summary>
    private void ShipUnitControllersAction(List<ShipUnitController> targets, System.Action<ShipUnitController> action)
    {
        foreach (var target in targets)
        {
            if (target != null)
            {
                action(target);
            }
        }
    }

    private void ShipCellsAction(List<ShipCell> targets, System.Action<ShipCell> action)
    {
        foreach (var target in targets)
        {
            if (target != null)
            {
                action(target);
            }
        }
    }

    protected List<ShipCell> GetEmptyCells()
    {
        List<ShipCell> result = new List<ShipCell>();
        // Only cells whose status is Empty are collected, so locked cells and other statuses are
        // excluded.
        shipData.grid.TraversalGridContent((cell) =>
        {
            if (cell.shipCellStatus == ShipCellStatus.Empty)
            {
                result.Add(cell);
            }
        });
        return result;
    }

    protected List<ShipCell> GetOppositeEmptyCells()
    {
        List<ShipCell> result = new List<ShipCell>();
        OppositeData().grid.TraversalGridContent((cell) =>
        {
            if (cell.shipCellStatus == ShipCellStatus.Empty)
            {
                result.Add(cell);
            }
        });
        return result;
    }

    /// <summary>
    /// y is in the opposing ship's own coordinates; convert this unit's row with OppositeShipY
    /// first.
    /// </summary>
    protected List<ShipCell> GetOppositeShipCellsByLine(int y)
    {
        List<ShipCell> result = new List<ShipCell>();
        OppositeData().grid.TraversalGridContent((cell) =>
        {
            if (cell.shipCellStatus != ShipCellStatus.Locked && cell.coor.y == y)
            {
                result.Add(cell);
            }
        });
        return result;
    }

    protected List<ShipUnitController> GetOppositeShipUnitsByLine(int y)
    {
        List<ShipUnitController> result = new List<ShipUnitController>();
        OppositeData().grid.TraversalGridContent((cell) =>
        {
            if (cell.shipUnitController != null && cell.coor.y == y)
            {
                result.Add(cell.shipUnitController);
            }
        });
        return result;
    }

    /// <summary>
    /// Uses tag equality, not HasFlag, so only units tagged exactly Cannon are returned.
    /// </summary>
    protected List<ShipUnitController> GetOppositeCannonsByLine(int y)
    {
        List<ShipUnitController> result = new List<ShipUnitController>();
        OppositeData().grid.TraversalGridContent((cell) =>
        {
            if (cell.shipUnitController != null && cell.coor.y == y && cell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                result.Add(cell.shipUnitController);
            }
        });
        return result;
    }

    protected bool IsTargetSameLine(ShipUnitController target)
    {
        // Units on the same side compare raw y. Across ships both rows are brought into the shared
        // frame, e.g. own y 3 (center 2, offset 1) and target y 6 (center 4, offset 0) both give
        // 2.
        if (IsSameFlag(target))
        {
            if (target.coor.y == shipUnitController.coor.y)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (shipUnitController.coor.y - shipData.GetShipCenter().y + GridOffset() == target.coor.y - OppositeShip().shipData.GetShipCenter().y + OppositeGridOffset())
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Two passes: the first finds the frontmost occupied column, the second collects every unit in
    /// it. If the opposing ship is the player's, that column is the largest x and -1 means empty;
    /// otherwise it is the smallest x, starting from 10.
    /// </summary>
    protected List<ShipUnitController> GetOppositeShipUnitsFrontest()
    {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        var targetData = OppositeData();
        if (OppositeController().playerflag)
        {
            int hasUnitCol = -1;
            targetData.grid.TraversalGridContent((shipCell) =>
            {
                if (shipCell.shipUnitController != null && shipCell.coor.x > hasUnitCol)
                {
                    hasUnitCol = shipCell.coor.x;
                }
            });
            if (hasUnitCol == -1)
            {
                return shipUnits;
            }
            targetData.grid.TraversalGridContent((shipCell) =>
            {
                if (shipCell.shipUnitController != null && shipCell.coor.x == hasUnitCol)
                {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            });
            return shipUnits;
        }
        else
        {
            int hasUnitCol = 10;
            targetData.grid.TraversalGridContent((shipCell) =>
            {
                if (shipCell.shipUnitController != null && shipCell.coor.x < hasUnitCol)
                {
                    hasUnitCol = shipCell.coor.x;
                }
            });
            // If no unit has x below 10, the column stays 10 and an empty list is returned.
            if (hasUnitCol == 10)
            {
                return shipUnits;
            }
            targetData.grid.TraversalGridContent((shipCell) =>
            {
                if (shipCell.shipUnitController != null && shipCell.coor.x == hasUnitCol)
                {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            });
            return shipUnits;
        }
    }

    /// <summary>
    /// Same two-pass search as GetOppositeShipUnitsFrontest, but over non-locked cells whether or
    /// not a unit stands in them.
    /// </summary>
    protected List<ShipCell> GetOppositeShipCellsFrontest()
    {
        List<ShipCell> shipCells = new List<ShipCell>();
        var targetData = OppositeData();
        if (OppositeController().playerflag)
        {
            int hasUnitCol = -1;
            targetData.grid.TraversalGridContent((shipCell) =>
            {
                if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Locked && shipCell.coor.x > hasUnitCol)
                {
                    hasUnitCol = shipCell.coor.x;
                }
            });
            if (hasUnitCol == -1)
            {
                return shipCells;
            }
            targetData.grid.TraversalGridContent((shipCell) =>
            {
                if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Locked && shipCell.coor.x == hasUnitCol)
                {
                    shipCells.Add(shipCell);
                }
            });
            return shipCells;
        }
        else
        {
            int hasUnitCol = 10;
            targetData.grid.TraversalGridContent((shipCell) =>
            {
                if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Locked && shipCell.coor.x < hasUnitCol)
                {
                    hasUnitCol = shipCell.coor.x;
                }
            });
            if (hasUnitCol == 10)
            {
                return shipCells;
            }
            targetData.grid.TraversalGridContent((shipCell) =>
            {
                if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Locked && shipCell.coor.x == hasUnitCol)
                {
                    shipCells.Add(shipCell);
                }
            });
            return shipCells;
        }
    }

    /// <summary>
    /// Every non-locked cell of this ship, occupied or not.
    /// </summary>
    protected List<ShipCell> GetShipCellsEquiptable()
    {
        List<ShipCell> result = new List<ShipCell>();
        shipData.grid.TraversalGridContent((cell) =>
        {
            if (cell.shipCellStatus != ShipCellStatus.Locked)
            {
                result.Add(cell);
            }
        });
        return result;
    }

    protected List<ShipCell> GetOppositeShipCellsEquiptable()
    {
        List<ShipCell> result = new List<ShipCell>();
        OppositeData().grid.TraversalGridContent((cell) =>
        {
            if (cell.shipCellStatus != ShipCellStatus.Locked)
            {
                result.Add(cell);
            }
        });
        return result;
    }

    /// <summary>
    /// 同一纵坐标上最左边的格子
    /// </summary>
    protected ShipCell GetLeftestShipCell(int y)
    {
        // Scans only equipped cells that are not locked; a tie on x keeps the first cell found,
        // and null is returned when the row has none.
        ShipCell leftest = null;
        foreach (var cell in shipController.shipData.GetEquipedShipCells())
        {
            if (cell.coor.y == y && cell.shipCellStatus != ShipCellStatus.Locked)
            {
                if (leftest == null)
                {
                    leftest = cell;
                }
                else
                {
                    if (leftest.coor.x > cell.coor.x)
                    {
                        leftest = cell;
                    }
                }
            }
        }
        return leftest;
    }

    public void ChangeSprite(string spritePath, int index = 0)
    {
        if (spriteChangeable)
        {
            // The sprite is always set on slot 0 of the unit model.
            shipUnitController.shipUnitVisual.shipUnitMod.SetSprite(0, Singleton<ResourcesManager>.Instance().Load<Sprite>(spritePath));
        }
    }

    public void ChangeSprite(Sprite sprite, int index = 0)
    {
        // A null sprite leaves the current one in place.
        if (sprite == null)
        {
            return;
        }

        if (spriteChangeable)
        {
            shipUnitController.shipUnitVisual.shipUnitMod.SetSprite(0, sprite);
        }
    }

    /// <summary>
    /// Changes another unit's sprite, still gated by this skill's spriteChangeable.
    /// </summary>
    public void ChangeSprite(ShipUnitController target, Sprite sprite, int index = 0)
    {
        if (spriteChangeable)
        {
            target.shipUnitVisual.shipUnitMod.SetSprite(0, sprite);
        }
    }

    public void ChangeShipSprite(string spritePath)
    {
        if (spriteChangeable)
        {
            // Expects a child named ShipSprite with a SpriteRenderer under the ship model.
            shipController.shipVisual.shipMod.transform.Find("ShipSprite").GetComponent<SpriteRenderer>().sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(spritePath);
        }
    }

    /// <summary>
    /// For a swap of two cells: true when either cell is the one this unit currently occupies.
    /// </summary>
    protected bool CheckExchangeHasUnit(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (shipCell_1 == shipUnitController.shipCell)
        {
            return true;
        }
        if (shipCell_2 == shipUnitController.shipCell)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the unit in the other cell when one of the two holds this unit; null when neither
    /// does or the other cell is empty.
    /// </summary>
    protected ShipUnitController GetTargetUnit(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        ShipUnitController target = null;
        var controller_1 = shipCell_1.shipUnitController;
        var controller_2 = shipCell_2.shipUnitController;
        if (controller_1 != null && controller_1 == shipUnitController)
        {
            target = controller_2;
        }
        if (controller_2 != null && controller_2 == shipUnitController)
        {
            target = controller_1;
        }
        return target;
    }

    /// <summary>
    /// Returns the other cell of the pair, or null when this unit's cell is not part of the swap.
    /// </summary>
    protected ShipCell GetTargetCell(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        ShipCell target = null;
        if (shipCell_1 == shipUnitController.shipCell)
        {
            return shipCell_2;
        }
        if (shipCell_2 == shipUnitController.shipCell)
        {
            return shipCell_1;
        }
        return target;
    }

    /// <summary>
    /// Scans every loaded PowerData on this ship's units. The reference check skips the argument
    /// itself, so e.g. any other loaded power whose power value is 3 makes a value-3 argument
    /// return true.
    /// </summary>
    public bool CheckLoadedSame(PowerData powerData)
    {
        foreach (var target in GetShipUnits())
        {
            foreach (var loadedPowerData in target.GetLoadedPowerData())
            {
                if (powerData != loadedPowerData && loadedPowerData.power == powerData.power)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected int GetProperty(string key)
    {
        // Missing keys read as 0, so absent properties behave like zero-valued ones.
        return dataShipUnit.Propertys.ContainsKey(key) ? dataShipUnit.Propertys[key] : 0;
    }

    /// <summary>
    /// Exact tag match: only units tagged Cannon (here) or Support (in OppositeShipDevices) are
    /// included.
    /// </summary>
    protected List<ShipUnitController> OppositeShipCannons()
    {
        List<ShipUnitController> result = new List<ShipUnitController>();
        foreach (var target in OppositeShip().shipUnitControllers)
        {
            if (target.shipUnitTag == ShipUnitTag.Cannon)
                result.Add(target);
        }
        return result;
    }

    protected List<ShipUnitController> OppositeShipDevices()
    {
        List<ShipUnitController> result = new List<ShipUnitController>();
        foreach (var target in OppositeShip().shipUnitControllers)
        {
            if (target.shipUnitTag == ShipUnitTag.Support)
                result.Add(target);
        }
        return result;
    }

    public void ResetOnceToTrue()
    {
        // Resets the inherited once flag, then the once flags of the triangle and use buffs when
        // those interfaces apply and the buffs exist.
        if (!once.Value)
        {
            once.Value = true;
        }
        if (this is ITriangle)
        {
            var triangle = GetBuff<Buff_Triangle>();
            if (triangle != null)
            {
                triangle.once.Value = true;
            }
        }
        if (this is IUse)
        {
            var use = GetBuff<Buff_Use>();
            if (use != null)
            {
                use.once.Value = true;
            }
        }
    }

    /// <summary>
    /// Looks up a component on the ship model root, not on this unit's model.
    /// </summary>
    protected T FindShipControllerMod<T>()
    {
        return shipController.shipVisual.shipMod.transform.GetComponent<T>();
    }

    protected T FindShipControllerModPartByName<T>(string partName)
    {
        // Returns default when no controller is attached; otherwise it searches a direct child of
        // the ship model.
        if (shipUnitController == null)
        {
            return default(T);
        }
        Transform child = shipController.shipVisual.shipMod.transform.Find(partName);
        if (child != null)
        {
            return child.GetComponent<T>();
        }
        return default(T);
    }

    protected T FindShipControllerModParticlePartByName<T>(string partName)
    {
        if (shipUnitController == null)
        {
            return default(T);
        }
        // Searches under the ship model's particle object instead of the model itself.
        Transform child = shipController.shipVisual.shipMod.particle.transform.Find(partName);
        if (child != null)
        {
            return child.GetComponent<T>();
        }
        return default(T);
    }

    protected GameObject FindModPartByName(string partName)
    {
        if (shipUnitController == null)
        {
            return null;
        }
        // Searches a direct child of this unit's model by name; null when the controller or the
        // child is missing.
        Transform child = shipUnitController.shipUnitVisual.shipUnitMod.transform.Find(partName);
        if (child != null)
        {
            return child.gameObject;
        }
        return null;
    }

    protected GameObject FindModPartByNames(params string[] partNames)
    {
        if (shipUnitController == null)
        {
            return null;
        }
        // Each name is looked up under the previous result, so ("A", "B") finds B as a child of A.
        Transform child = shipUnitController.shipUnitVisual.shipUnitMod.transform;
        for (int i = 0; i < partNames.Length; i++)
        {
            child = child.Find(partNames[i]);
        }

        if (child != null)
        {
            return child.gameObject;
        }
        return null;
    }


    /// <summary>
    /// Without a name, the component is taken from the unit model root itself.
    /// </summary>
    protected T FindModPartComponentByName<T>()
    {
        if (shipUnitController == null)
        {
            return default(T);
        }
        T result = shipUnitController.shipUnitVisual.shipUnitMod.GetComponent<T>();
        if (result == null)
        {
            return default(T);
        }
        return result;
    }

    protected T FindModPartComponentByName<T>(string partName)
    {
        if (shipUnitController == null)
        {
            return default(T);
        }
        // Finds the named child first and returns default when it is absent.
        var part = FindModPartByName(partName);
        if (part == null)
        {
            return default(T);
        }
        return part.GetComponent<T>();
    }

    protected override List<EnergyData> CreatePowers(int count)
    {
        // Base creates all the powers first; each is then announced with createdPowerByUnit and
        // this controller, one event per power.
        List<EnergyData> powerDatas = base.CreatePowers(count);
        foreach (var power in powerDatas)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.createdPowerByUnit, power, shipUnitController);
        }
        return powerDatas;
    }

    protected override List<EnergyDataPreview> CreatePowersPreview(int count)
    {
        // Preview counterpart, announcing each power with createdPowerByUnitPreview.
        List<EnergyDataPreview> powerDatas = base.CreatePowersPreview(count);
        foreach (var power in powerDatas)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.createdPowerByUnitPreview, power, shipUnitController);
        }
        return powerDatas;
    }
    #endregion

    #region 克隆
    public object Clone()
    {
        // MemberwiseClone copies fields shallowly. The loop then replaces each public field whose
        // declared type implements IDynamicValue and whose value is ICloneable with its clone.
        // Other fields, including args, dynamicValues and extraArgs, still refer to the original's
        // objects.
        var cloneDes = (ShipUnitSkill)MemberwiseClone();
        var fields = cloneDes.GetType().GetFields();
        foreach (var field in fields)
        {
            if (typeof(IDynamicValue).IsAssignableFrom(field.FieldType))
            {
                var value = field.GetValue(this) as System.ICloneable;
                if (value != null)
                {
                    field.SetValue(cloneDes, value.Clone());
                }
            }
        }
        return cloneDes;
    }

    public void CopyValue(ShipUnitSkill src)
    {
        // Fields come from src's runtime type but are also read from this, so this should be of
        // that type or a subclass; values are set without firing callbacks.
        var fields = src.GetType().GetFields();
        foreach (var field in fields)
        {
            if (typeof(IDynamicValue).IsAssignableFrom(field.FieldType))
            {
                (field.GetValue(this) as IDynamicValue).SetValueNoCallBack((field.GetValue(src) as IDynamicValue).GetValue());
            }
        }
    }

    #endregion


    protected void CheckBattleResult(BattleResultInfo battleResultInfo, ResultStatus resultStatus)
    {
        // Forwards to the inherited overload with this unit's controller and its resultCheck and
        // resultActionDic.
        CheckBattleResult(battleResultInfo, shipUnitController, shipUnitController.resultCheck, shipUnitController.resultActionDic);
    }

    protected void CreateMaterial()
    {
        // Skips units without a model. Otherwise it turns off raycasting and applies the builder
        // material to sprites and shadows.
        if (shipUnitController.shipUnitVisual.shipUnitMod == null)
        {
            return;
        }
        shipUnitController.shipUnitVisual.raycastImage.raycastTarget = false;
        var mat = Materials.CreateMaterial(FilePath.createUnit_Builder);
        shipUnitController.shipUnitVisual.shipUnitMod.SetSpritesAndShadowsMaterial(mat);
        float process = 0f;
        // _Process is set from 0 with a callback that restores the model's default material and
        // turns raycasting back on if the raycast image still exists.
        Materials.SetFloat(mat, "_Process", process, callback:() =>
        {
            shipUnitController.shipUnitVisual.shipUnitMod.SetSpritesAndShadowsMaterial(shipUnitController.shipUnitVisual.shipUnitMod.defaultMaterial);
            if(shipUnitController.shipUnitVisual.raycastImage != null)
            {
                shipUnitController.shipUnitVisual.raycastImage.raycastTarget = true;
            }
        });
    }
}
