/*
 * Lets a skill react to game and battle events and query the ships' grids for the ship that owns
 * it. A subclass chooses its events by implementing marker interfaces. InitNormalSkill and
 * InitBattleSkill test the runtime type against each interface and subscribe the matching handler
 * on the EventCenter singleton, or on MonoManager for per-frame updates; the Remove methods
 * unsubscribe the same delegates. Many battle hooks come as a real and a Preview pair, and
 * dynamicValuePairs keeps a preview copy of chosen DynamicValues that is reset from the real value
 * whenever a preview starts or ends. The grid and power helpers read shipData and shipController,
 * which must be assigned first, and several of them raise events (selectDirUnits, selectDirCells,
 * battleResultCheck, power creation) that other skills can use to change the lists or values being
 * built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable lets Unity serialize the public fields where their types allow it. Unity does not
/// serialize Dictionary fields, so dynamicValuePairs is filled at runtime through
/// SignInDynamicValuePair.
/// </summary>
[Serializable]
public class BattleSkill
{

    /// <summary>
    /// Tells which side owns the skill; the battle turn subscriptions, the ship-center offset and
    /// the loseTwice rule all branch on it. Subclasses set it through the protected setter before
    /// InitBattleSkill. It must not change between InitBattleSkill and RemoveBattleSkill, because
    /// the remove step recomputes the turn event names from the current value and would otherwise
    /// unsubscribe from events the skill never joined.
    /// </summary>
    public bool isPlayer { get; protected set; } = true;

    /// <summary>
    /// Maps each live value (key) to its preview copy (value). Preview code may change the copies
    /// freely; PreviewStart and PreviewEnd overwrite every copy from its key. While the map has
    /// entries, PreviewStart and PreviewEnd stay subscribed to previewStart and previewEnd.
    /// </summary>
    protected Dictionary<IDynamicValue, IDynamicValue> dynamicValuePairs = new Dictionary<IDynamicValue, IDynamicValue>();

    /// <summary>
    /// A flag pair registered as a live/preview pair at the end of InitBattleSkill. oncePreview is
    /// reset from once on each previewStart and previewEnd, so preview logic can clear it without
    /// touching the real flag.
    /// </summary>
    public DynamicValue<bool> once = new DynamicValue<bool>(true);

    public DynamicValue<bool> oncePreview = new DynamicValue<bool>(true);

    /// <summary>
    /// An integer counter starting at 0, paired with numPreview the same way as once and
    /// oncePreview.
    /// </summary>
    public DynamicValue<int> num = new DynamicValue<int>(0);

    public DynamicValue<int> numPreview = new DynamicValue<int>(0);

    /// <summary>
    /// The owning ship's data. Grid helpers walk shipData.grid, and IsSameFlag(ShipData) compares
    /// against this reference.
    /// </summary>
    public ShipData shipData;

    /// <summary>
    /// The owning ship's controller. Its playerflag decides which way is "front" and whether left
    /// and right are mirrored. Its runtime type (PlayerShipController or EnemyShipController)
    /// decides which ship OppositeData and OppositeController return.
    /// </summary>
    protected ShipController shipController;

    /// <summary>
    /// Subscribes the handlers for events that happen outside the battle turn loop: process and
    /// area start, treasure, coin, normal damage and heal, move changes, the shop, map events,
    /// vacation, unit add and remove, plus the direction-selection hooks. Each block runs only when
    /// the runtime type implements that interface, so a subclass receives exactly the events it
    /// declares.
    /// </summary>
    public virtual void InitNormalSkill() {
        // Each handler is passed as a method group bound to this instance. RemoveNormalSkill
        // builds the same delegate, and delegates with the same target and method compare equal,
        // so the unsubscribe matches this subscription.
        if (this is IProcessInited) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.processInited, (this as IProcessInited).OnProcessInited);
        }
        if (this is IProcessInitedAfter) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.processInitedAfter, (this as IProcessInitedAfter).OnProcessInitedAfter);
        }
        if (this is IProcessNewArea) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.processNewArea, (this as IProcessNewArea).OnProcessNewArea);
        }
        // IAdd is tied to the addTreasure event only and receives the ItemTreasure that was added.
        if (this is IAdd) {
            Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, (this as IAdd).OnAdd);
        }
        // Coin events carry the amount as an int. Gain and spending are separate events, so a
        // skill can implement either one alone.
        if (this is IAddCoin) {
            Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.addCoin, (this as IAddCoin).OnAddCoin);
        }
        if (this is ICostCoin) {
            Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.costCoin, (this as ICostCoin).OnCostCoin);
        }
        // The normal heal, damage and move events carry the affected ShipData and an int amount.
        // Filtering to one's own ship is left to the handler, for example with
        // IsSameFlag(ShipData).
        if (this is IHealDamage_Normal) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.healDamage_normal, (this as IHealDamage_Normal).OnHealDamage_Normal);
        }
        if (this is ITakeDamage_Normal) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.takeDamage_normal, (this as ITakeDamage_Normal).OnTakeDamage_Normal);
        }
        if (this is IAddMove_Normal) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.moveAdd_normal, (this as IAddMove_Normal).OnAddMove_Normal);
        }
        if (this is ISubMove_Normal) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.moveSub_normal, (this as ISubMove_Normal).OnSubMove_Normal);
        }
        // The shop hooks cover entering, refreshing, having entered, buying, leaving and having
        // left as separate events. A skill that needs both the before and after moment must
        // implement both interfaces.
        if (this is IEnterShop) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.enterShop, (this as IEnterShop).OnEnterShop);
        }
        if (this is IRefreshShop) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.refreshedShop, (this as IRefreshShop).OnRefreshShop);
        }
        if (this is IEnteredShop) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.enteredShop, (this as IEnteredShop).OnEnteredShop);
        }
        // IBuy receives the bought Item, its ShopPrice and an int.
        if (this is IBuy) {
            Singleton<EventCenter>.Instance().AddEventListener<Item, ShopPrice, int>(EventName.buy, (this as IBuy).OnBuy);
        }
        if (this is ILeaveShop) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.leaveShop, (this as ILeaveShop).OnLeaveShop);
        }
        if (this is ILeavedShop) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.leavedShop, (this as ILeavedShop).OnLeavedShop);
        }
        // eventStart passes the EventGroupItem being started, and eventBountyStart passes an int.
        // eventOver and bountyEventFinished carry no arguments.
        if (this is IEventStart) {
            Singleton<EventCenter>.Instance().AddEventListener<EventGroupItem>(EventName.eventStart, (this as IEventStart).OnEventStart);
        }
        if (this is IEventBountyStart) {
            Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.eventBountyStart, (this as IEventBountyStart).OnEventBountyStart);
        }
        if (this is IEventOver) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.eventOver, (this as IEventOver).OnEventOver);
        }
        if (this is IBountyEventFinished) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.bountyEventFinished, (this as IBountyEventFinished).OnBountyEventFinished);
        }
        // IAddAUnit and IRemoveAUnit listen to addItem and removeItem and receive the UnitData.
        if (this is IAddAUnit) {
            Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItem, (this as IAddAUnit).OnAddAUnit);
        }
        if (this is IRemoveAUnit) {
            Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.removeItem, (this as IRemoveAUnit).OnRemoveAUnit);
        }
        if (this is IVacationStart) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.startVacation, (this as IVacationStart).OnVacationStart);
        }
        if (this is IVacationEnd) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.endVacation, (this as IVacationEnd).OnVacationEnd);
        }
        // Receives the selectDirUnits event that GetDirUnitsByTag raises in any skill. The
        // neighbour list arrives before the tag filter, so the handler can add or remove units and
        // change what the caller gets back. It is registered in the normal set, so it stays active
        // across battles.
        if (this is ISelectDirUnits) {
            Singleton<EventCenter>.Instance().AddEventListener<List<ShipUnitController>, ShipUnitTag, ShipUnitController, Vector2Int[]>(EventName.selectDirUnits, (this as ISelectDirUnits).OnSelectDirUnits);
        }
        // Receives selectDirCells from GetCellsByDirTarget in any skill. The list passed in is the
        // same list the caller returns, so changes here change its result.
        if (this is ISelectDirCells) {
            Singleton<EventCenter>.Instance().AddEventListener<List<ShipCell>, ShipUnitController, Vector2Int[]>(EventName.selectDirCells, (this as ISelectDirCells).OnSelectDirCells);
        }
    }

    /// <summary>
    /// Mirrors InitNormalSkill block for block, with the same event names and the same delegates. A
    /// new interface added to one method needs its matching entry in the other, or the handler
    /// stays on the singleton after the skill is gone.
    /// </summary>
    public virtual void RemoveNormalSkill() {
        if (this is IProcessInited) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.processInited, (this as IProcessInited).OnProcessInited);
        }
        if (this is IProcessInitedAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.processInitedAfter, (this as IProcessInitedAfter).OnProcessInitedAfter);
        }
        if (this is IProcessNewArea) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.processNewArea, (this as IProcessNewArea).OnProcessNewArea);
        }
        if (this is IAdd) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, (this as IAdd).OnAdd);
        }
        if (this is IAddCoin) {
            Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.addCoin, (this as IAddCoin).OnAddCoin);
        }
        if (this is ICostCoin) {
            Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.costCoin, (this as ICostCoin).OnCostCoin);
        }
        if (this is IHealDamage_Normal) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.healDamage_normal, (this as IHealDamage_Normal).OnHealDamage_Normal);
        }
        if (this is ITakeDamage_Normal) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.takeDamage_normal, (this as ITakeDamage_Normal).OnTakeDamage_Normal);
        }
        if (this is IAddMove_Normal) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.moveAdd_normal, (this as IAddMove_Normal).OnAddMove_Normal);
        }
        if (this is ISubMove_Normal) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.moveSub_normal, (this as ISubMove_Normal).OnSubMove_Normal);
        }
        if (this is IEnterShop) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.enterShop, (this as IEnterShop).OnEnterShop);
        }
        if (this is IRefreshShop) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.refreshedShop, (this as IRefreshShop).OnRefreshShop);
        }
        if (this is IEnteredShop) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.enteredShop, (this as IEnteredShop).OnEnteredShop);
        }
        if (this is IBuy) {
            Singleton<EventCenter>.Instance().RemoveEventListener<Item, ShopPrice, int>(EventName.buy, (this as IBuy).OnBuy);
        }
        if (this is ILeaveShop) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.leaveShop, (this as ILeaveShop).OnLeaveShop);
        }
        if (this is ILeavedShop) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.leavedShop, (this as ILeavedShop).OnLeavedShop);
        }
        if (this is IEventStart) {
            Singleton<EventCenter>.Instance().RemoveEventListener<EventGroupItem>(EventName.eventStart, (this as IEventStart).OnEventStart);
        }
        if (this is IEventBountyStart) {
            Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.eventBountyStart, (this as IEventBountyStart).OnEventBountyStart);
        }
        if (this is IEventOver) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.eventOver, (this as IEventOver).OnEventOver);
        }
        if (this is IBountyEventFinished) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.bountyEventFinished, (this as IBountyEventFinished).OnBountyEventFinished);
        }
        if (this is IAddAUnit) {
            Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItem, (this as IAddAUnit).OnAddAUnit);
        }
        if (this is IRemoveAUnit) {
            Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.removeItem, (this as IRemoveAUnit).OnRemoveAUnit);
        }
        if (this is IVacationStart) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startVacation, (this as IVacationStart).OnVacationStart);
        }
        if (this is IVacationEnd) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.endVacation, (this as IVacationEnd).OnVacationEnd);
        }
        if (this is ISelectDirUnits) {
            Singleton<EventCenter>.Instance().RemoveEventListener<List<ShipUnitController>, ShipUnitTag, ShipUnitController, Vector2Int[]>(EventName.selectDirUnits, (this as ISelectDirUnits).OnSelectDirUnits);
        }
        if (this is ISelectDirCells) {
            Singleton<EventCenter>.Instance().RemoveEventListener<List<ShipCell>, ShipUnitController, Vector2Int[]>(EventName.selectDirCells, (this as ISelectDirCells).OnSelectDirCells);
        }
    }

    /// <summary>
    /// Subscribes the battle hooks: preview phases, battle start phases, per-turn phases, turn
    /// calculation, power loading and creation, shield and HP damage, movement, unit state,
    /// triggers and battle results. Most gameplay hooks register two handlers, one on the real
    /// event and one on its Preview event, so a skill's logic can run against both live and preview
    /// data. It ends by registering the once and num pairs.
    /// </summary>
    public virtual void InitBattleSkill() {
        // IPreviewStart receives the unit being previewed. The preview end events carry no
        // argument.
        if (this is IPreviewStart) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, (this as IPreviewStart).OnPreviewStart);
        }
        if (this is IPreviewEnd) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, (this as IPreviewEnd).OnPreviewEnd);
        }
        if (this is IPreviewEndOver) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEndOver, (this as IPreviewEndOver).OnPreviewEndOver);
        }
        // The battle start phases are separate events (PreBefore, Pre, Start, End, EndAfter,
        // EndAfterOver), so a skill can act before or after other skills that hook a neighbouring
        // phase.
        if (this is IBattleStartPreBefore) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStartPreBefore, (this as IBattleStartPreBefore).OnBattleStartPreBefore);
        }
        if (this is IBattleStartPre) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStartPre, (this as IBattleStartPre).OnBattleStartPre);
        }
        if (this is IBattleStart) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStart, (this as IBattleStart).OnBattleStart);
        }
        if (this is IBattleStartEnd) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStartEnd, (this as IBattleStartEnd).OnBattleStartEnd);
        }
        if (this is IBattleStartEndAfter) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStartEndAfter, (this as IBattleStartEndAfter).OnBattleStartEndAfter);
        }
        if (this is IBattleStartEndAfterOver) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStartEndAfterOver, (this as IBattleStartEndAfterOver).OnBattleStartEndAfterOver);
        }
        // Turn events are relative to the owner. For a player-side skill, IEnemyTurnPre listens to
        // enemyTurnPre; for an enemy-side skill (isPlayer false), it listens to playerTurnPre. So
        // "enemy" always means the opponent's turn, and the same mapping holds for every
        // IEnemyTurn* block below.
        if (this is IEnemyTurnPre) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.enemyTurnPre : EventName.playerTurnPre, (this as IEnemyTurnPre).OnEnemyTurnPre);
        }
        if (this is IEnemyTurnPreAfter) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.enemyTurnPreAfter : EventName.playerTurnPreAfter, (this as IEnemyTurnPreAfter).OnEnemyTurnPreAfter);
        }
        if (this is IEnemyTurn) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.enemyTurn : EventName.playerTurn, (this as IEnemyTurn).OnEnemyTurn);
        }
        if (this is IEnemyTurnAfter) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.enemyTurnAfter : EventName.playerTurnAfter, (this as IEnemyTurnAfter).OnEnemyTurnAfter);
        }
        if (this is IEnemyTurnEndBefore) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.enemyTurnEndBefore : EventName.playerTurnEndBefore, (this as IEnemyTurnEndBefore).OnEnemyTurnEndBefore);
        }
        if (this is IEnemyTurnEnd) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.enemyTurnEnd : EventName.playerTurnEnd, (this as IEnemyTurnEnd).OnEnemyTurnEnd);
        }
        if (this is IEnemyTurnEndAfter) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.enemyTurnEndAfter : EventName.playerTurnEndAfter, (this as IEnemyTurnEndAfter).OnEnemyTurnEndAfter);
        }
        // The IPlayerTurn* blocks map the other way and listen to the owner's own turn:
        // playerTurnInit for a player-side skill, enemyTurnInit for an enemy-side one.
        if (this is IPlayerTurnInit) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurnInit : EventName.enemyTurnInit, (this as IPlayerTurnInit).OnPlayerTurnInit);
        }
        if (this is IPlayerTurnPre) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurnPre : EventName.enemyTurnPre, (this as IPlayerTurnPre).OnPlayerTurnPre);
        }
        if (this is IPlayerTurnPreAfter) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurnPreAfter : EventName.enemyTurnPreAfter, (this as IPlayerTurnPreAfter).OnPlayerTurnPreAfter);
        }
        // ITurnCount likewise picks the owner's own count event.
        if (this is ITurnCount) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurnCount : EventName.enemyTurnCount, (this as ITurnCount).OnTurnCount);
        }
        if (this is IPlayerTurn) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurn : EventName.enemyTurn, (this as IPlayerTurn).OnPlayerTurn);
        }
        if (this is IPlayerTurnAfter) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurnAfter : EventName.enemyTurnAfter, (this as IPlayerTurnAfter).OnPlayerTurnAfter);
        }
        if (this is IPlayerTurnEndBefore) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurnEndBefore : EventName.enemyTurnEndBefore, (this as IPlayerTurnEndBefore).OnPlayerTurnEndBefore);
        }
        if (this is IPlayerTurnEnd) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurnEnd : EventName.enemyTurnEnd, (this as IPlayerTurnEnd).OnPlayerTurnEnd);
        }
        if (this is IPlayerTurnEndAfter) {
            Singleton<EventCenter>.Instance().AddEventListener(isPlayer ? EventName.playerTurnEndAfter : EventName.enemyTurnEndAfter, (this as IPlayerTurnEndAfter).OnPlayerTurnEndAfter);
        }
        // Turn calculation, clear-load end, battle end and battle clear use fixed event names
        // whatever the side, so both sides' skills share them.
        if (this is ITurnCaculatePre) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculatePre, (this as ITurnCaculatePre).OnTurnCaculatePre);
        }
        if (this is ITurnCaculate) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculate, (this as ITurnCaculate).OnTurnCaculate);
        }
        if (this is ITurnCaculateEnd) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEnd, (this as ITurnCaculateEnd).OnTurnCaculateEnd);
        }
        if (this is IClearLoadEnd) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.clearLoadEnd, (this as IClearLoadEnd).OnClearLoadEnd);
        }
        if (this is IBattleEnd) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.battleEnd, (this as IBattleEnd).OnBattleEnd);
        }
        if (this is IBattleClear) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.battleClear, (this as IBattleClear).OnBattleClear);
        }
        // ITryLoadPower receives the EnergyData and the unit it is being loaded into, on both
        // tryLoadPower and tryLoadPowerPreview.
        if (this is ITryLoadPower) {
            Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPower, (this as ITryLoadPower).OnTryLoadPower);
            Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerPreview, (this as ITryLoadPower).OnTryLoadPowerPreview);
        }
        // The power loading chain (to container, load, loading, loaded, loaded after, loaded after
        // over) gives each stage its own real and preview event, all carrying PowerData.
        if (this is IPowerToContainer) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerToContainer, (this as IPowerToContainer).OnPowerToContainer);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerToContainerPreview, (this as IPowerToContainer).OnPowerToContainerPreview);
        }
        if (this is ILoadPower) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPower, (this as ILoadPower).OnLoadPower);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPowerPreview, (this as ILoadPower).OnLoadPowerPreview);
        }
        if (this is IPowerLoading) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoading, (this as IPowerLoading).OnPowerLoading);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadingPreview, (this as IPowerLoading).OnPowerLoadingPreview);
        }
        if (this is IPowerLoaded) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoaded, (this as IPowerLoaded).OnPowerLoaded);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedPreview, (this as IPowerLoaded).OnPowerLoadedPreview);
        }
        if (this is IPowerLoadedAfter) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfter, (this as IPowerLoadedAfter).OnPowerLoadedAfter);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterPreview, (this as IPowerLoadedAfter).OnPowerLoadedAfterPreview);
        }
        if (this is IPowerLoadedAfterOver) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOver, (this as IPowerLoadedAfterOver).OnPowerLoadedAfterOver);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOverPreview, (this as IPowerLoadedAfterOver).OnPowerLoadedAfterOverPreview);
        }
        // clearLoad and updatePowerShow have only a real handler, with no preview counterpart.
        if (this is IClearPower) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.clearLoad, (this as IClearPower).OnClearPower);
        }
        if (this is IPowerChange) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.updatePowerShow, (this as IPowerChange).OnPowerChange);
        }
        // IUpdater goes to MonoManager's update listeners rather than the EventCenter, so its
        // handler runs every frame until RemoveBattleSkill takes it off.
        if (this is IUpdater) {
            Singleton<MonoManager>.Instance().AddUpdateListener((this as IUpdater).OnUpdater);
        }
        if (this is ILateUpdater) {
            Singleton<MonoManager>.Instance().AddUpdateListener((this as ILateUpdater).OnLateUpdater);
        }
        // IUseListener receives the unit and an Action callback, on both use and usePreview.
        if (this is IUseListener) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, Action>(EventName.use, (this as IUseListener).OnUseListener);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, Action>(EventName.usePreview, (this as IUseListener).OnUseListenerPreview);
        }
        // The real handler receives EnergyData and the preview handler receives EnergyDataPreview.
        // These are the events CreatePower, CreatePowerPreview and the CopyPower methods raise
        // further down.
        if (this is ICreatePower) {
            Singleton<EventCenter>.Instance().AddEventListener<EnergyData>(EventName.createPower, (this as ICreatePower).OnCreatePower);
            Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.createPowerPreview, (this as ICreatePower).OnCreatePowerPreview);
        }
        if (this is ICreatedPower) {
            Singleton<EventCenter>.Instance().AddEventListener<EnergyData>(EventName.createdPower, (this as ICreatedPower).OnCreatedPower);
            Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.createdPowerPreview, (this as ICreatedPower).OnCreatedPowerPreview);
        }
        // createdPowerByUnit is raised only when the creating skill is a ShipUnitSkill (see
        // CreatePower), and it carries the creating unit.
        if (this is ICreatedPowerByUnit) {
            Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.createdPowerByUnit, (this as ICreatedPowerByUnit).OnCreatedPowerByUnit);
            Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview, ShipUnitController>(EventName.createdPowerByUnitPreview, (this as ICreatedPowerByUnit).OnCreatedPowerByUnitPreview);
        }
        // The real powerPointUp and powerColorUp pass a PowerController, while their preview
        // events pass an EnergyDataPreview.
        if (this is IPowerPointUp) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerPointUp, (this as IPowerPointUp).OnPowerPointUp);
            Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerPointUpPreview, (this as IPowerPointUp).OnPowerPointUpPreview);
        }
        if (this is IPowerColorUp) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerColorUp, (this as IPowerColorUp).OnPowerColorUp);
            Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.powerColorUpPreview, (this as IPowerColorUp).OnPowerColorUpPreview);
        }
        // The turn calculation damage events carry a DamageMaker, plus an int once damage is done.
        // They have no preview pair.
        if (this is ITurnCaculate_DamagePre) {
            Singleton<EventCenter>.Instance().AddEventListener<DamageMaker>(EventName.turnCaculate_DamagePre, (this as ITurnCaculate_DamagePre).OnTurnCaculate_DamagePre);
        }
        if (this is ITurnCaculate_Damaged) {
            Singleton<EventCenter>.Instance().AddEventListener<DamageMaker, int>(EventName.turnCaculate_Damaged, (this as ITurnCaculate_Damaged).OnTurnCaculate_Damaged);
        }
        if (this is IShieldHealed) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.shieldHealed, (this as IShieldHealed).OnShieldHealed);
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.shieldHealedPreview, (this as IShieldHealed).OnShieldHealedPreview);
        }
        if (this is IShieldDamaged) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.shieldDamaged, (this as IShieldDamaged).OnShieldDamaged);
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.shieldDamagedPreview, (this as IShieldDamaged).OnShieldDamagedPreview);
        }
        // The HP damage hooks pass a DynamicValue<int>, so a handler can change the amount in
        // place before (Pre) or after (Damaged) it is applied, on both real and preview paths.
        if (this is IHPDamagePre) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagePre, (this as IHPDamagePre).OnHPDamagePre);
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagePrePreview, (this as IHPDamagePre).OnHPDamagePrePreview);
        }
        if (this is IHPDamaged) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, DynamicValue<int>>(EventName.hpDamaged, (this as IHPDamaged).OnHPDamaged);
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagedPreview, (this as IHPDamaged).OnHPDamagedPreview);
        }
        // moveCheck passes the ShipController being checked. moved adds an int, and
        // moveChangeInBattle passes the ShipData and the change.
        if (this is IMoveCheck) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipController>(EventName.moveCheck, (this as IMoveCheck).OnMoveCheck);
            Singleton<EventCenter>.Instance().AddEventListener<ShipController>(EventName.moveCheckPreview, (this as IMoveCheck).OnMoveCheckPreview);
        }
        if (this is IMove) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipController, int>(EventName.moved, (this as IMove).OnMove);
            Singleton<EventCenter>.Instance().AddEventListener<ShipController, int>(EventName.movedPreview, (this as IMove).OnMovePreview);
        }
        if (this is IMoveNumChange) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.moveChangeInBattle, (this as IMoveNumChange).OnMoveNumChange);
            Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.moveChangeInBattlePreview, (this as IMoveNumChange).OnMoveNumChangePreview);
        }
        if (this is IShieldBreak) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipData>(EventName.shieldBreak, (this as IShieldBreak).OnShieldBreak);
            Singleton<EventCenter>.Instance().AddEventListener<ShipData>(EventName.shieldBreakPreview, (this as IShieldBreak).OnShieldBreakPreview);
        }
        if (this is IDestroyPowerCore) {
            Singleton<EventCenter>.Instance().AddEventListener<EnergyData>(EventName.destroyPowerCore, (this as IDestroyPowerCore).OnDestroyPowerCore);
            Singleton<EventCenter>.Instance().AddEventListener<EnergyDataPreview>(EventName.destroyPowerCorePreview, (this as IDestroyPowerCore).OnDestroyPowerCorePreview);
        }
        // Sleep and wake receive the affected unit. exchange and exchangePre receive the two
        // ShipCells being swapped.
        if (this is ISleep) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.sleep, (this as ISleep).OnSleep);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.sleepPreview, (this as ISleep).OnSleepPreview);
        }
        if (this is IWake) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.wake, (this as IWake).OnWake);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.wakePreview, (this as IWake).OnWakePreview);
        }
        if (this is IExchange) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipCell, ShipCell>(EventName.exchange, (this as IExchange).OnExchange);
            Singleton<EventCenter>.Instance().AddEventListener<ShipCell, ShipCell>(EventName.exchangePreview, (this as IExchange).OnExchangePreview);
        }
        if (this is IExchangePre) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipCell, ShipCell>(EventName.exchangePre, (this as IExchangePre).OnExchangePre);
            Singleton<EventCenter>.Instance().AddEventListener<ShipCell, ShipCell>(EventName.exchangePrePreview, (this as IExchangePre).OnExchangePrePreview);
        }
        // ILoadFullListener receives the loadFull events raised by the TriggerLoadFullTwice
        // helpers, with the unit whose load filled and the skill that caused it passed as object.
        if (this is ILoadFullListener) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, object>(EventName.loadFull, (this as ILoadFullListener).OnLoadFullListener);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, object>(EventName.loadFullPreview, (this as ILoadFullListener).OnLoadFullListenerPreview);
        }
        if (this is IOverclockListener) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.overclock, (this as IOverclockListener).OnOverclockListner);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.overclockPreview, (this as IOverclockListener).OnOverclockListnerPreview);
        }
        // IChargeListener receives a DynamicValue<int> alongside the unit and PowerData, so it can
        // adjust the charge amount.
        if (this is IChargeListener) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, PowerData, DynamicValue<int>>(EventName.charge, (this as IChargeListener).OnChargeListener);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, PowerData, DynamicValue<int>>(EventName.chargePreview, (this as IChargeListener).OnChargeListenerPreview);
        }
        if (this is IChargeTriggerListener) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.chargeTrigger, (this as IChargeTriggerListener).OnChargeTriggerListener);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.chargeTriggerPreview, (this as IChargeTriggerListener).OnChargeTriggerListenerPreview);
        }
        if (this is ITriangleListener) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, PowerData>(EventName.triangle, (this as ITriangleListener).OnTriangleListener);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, PowerData>(EventName.trianglePreview, (this as ITriangleListener).OnTriangleListenerPreview);
        }
        if (this is ITriangleTriggerListener) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.triangleTrigger, (this as ITriangleTriggerListener).OnTriangleTriggerListener);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.triangleTriggerPreview, (this as ITriangleTriggerListener).OnTriangleTriggerListenerPreview);
        }
        // countDownTrigger has only a real handler, and it receives an Action to call.
        if (this is ICountDownTriggerListener) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, Action>(EventName.countDownTrigger, (this as ICountDownTriggerListener).OnCountDownTriggerListener);
        }
        if (this is IBreak) {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.breakTrigger, (this as IBreak).OnBreak);
            Singleton<EventCenter>.Instance().AddEventListener(EventName.breakTriggerPreview, (this as IBreak).OnBreakPreview);
        }
        // powerAddedChange registers only a real handler, while powerAddedAdd and powerAddedRemove
        // each have a preview pair carrying an int.
        if (this is IPowerAddedChange) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerAddedChange, (this as IPowerAddedChange).OnPowerAddedChange);
        }
        if (this is IPowerAddedAdd) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData, int>(EventName.powerAddedAdd, (this as IPowerAddedAdd).OnPowerAddedAdd);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData, int>(EventName.powerAddedAddPreview, (this as IPowerAddedAdd).OnPowerAddedAddPreview);
        }
        if (this is IPowerAddedRemove) {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData, int>(EventName.powerAddedRemove, (this as IPowerAddedRemove).OnPowerAddedRemove);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData, int>(EventName.powerAddedRemovePreview, (this as IPowerAddedRemove).OnPowerAddedRemovePreview);
        }
        // win, lose and equal pass the BattleResultInfo and have no preview.
        if (this is IWinListener) {
            Singleton<EventCenter>.Instance().AddEventListener<BattleResultInfo>(EventName.win, (this as IWinListener).OnWinListener);
        }
        if (this is ILoseListener) {
            Singleton<EventCenter>.Instance().AddEventListener<BattleResultInfo>(EventName.lose, (this as ILoseListener).OnLoseListener);
        }
        if (this is IEqualListener) {
            Singleton<EventCenter>.Instance().AddEventListener<BattleResultInfo>(EventName.equal, (this as IEqualListener).OnEqualListener);
        }
        // Receives battleResultCheck from CheckBattleResultHandle and CheckResultPreview. The
        // handler gets the DynamicValue<ResultStatus> holding the status under test, the unit, and
        // the actual result status; rewriting the value changes which of the unit's actions count
        // as matched.
        if (this is IBattleResultCheck) {
            Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<ResultStatus>, ShipUnitController, ResultStatus>(EventName.battleResultCheck, (this as IBattleResultCheck).OnBattleResultCheck);
        }
        if (this is IDestroyUnit) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnit, (this as IDestroyUnit).OnDestroyUnit);
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnitPreview, (this as IDestroyUnit).OnDestroyUnitPreview);
        }
        // Registering here gives oncePreview and numPreview the current live values at once. When
        // the map is still empty, the first call also subscribes PreviewStart and PreviewEnd.
        SignInDynamicValuePair(once, oncePreview);
        SignInDynamicValuePair(num, numPreview);
    }

    /// <summary>
    /// Undoes InitBattleSkill with the same event names and delegates, listed in a different order.
    /// The isPlayer-dependent turn names are recomputed here, which is why isPlayer must still hold
    /// its Init-time value.
    /// </summary>
    protected virtual void RemoveBattleSkill() {
        if (this is IPreviewStart) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, (this as IPreviewStart).OnPreviewStart);
        }
        if (this is IPreviewEnd) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, (this as IPreviewEnd).OnPreviewEnd);
        }
        if (this is IPreviewEndOver) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEndOver, (this as IPreviewEndOver).OnPreviewEndOver);
        }
        if (this is IBattleStartPreBefore) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartPreBefore, (this as IBattleStartPreBefore).OnBattleStartPreBefore);
        }
        if (this is IBattleStartPre) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartPre, (this as IBattleStartPre).OnBattleStartPre);
        }
        if (this is IBattleStart) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStart, (this as IBattleStart).OnBattleStart);
        }
        if (this is IBattleStartEnd) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartEnd, (this as IBattleStartEnd).OnBattleStartEnd);
        }
        if (this is IBattleStartEndAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartEndAfter, (this as IBattleStartEndAfter).OnBattleStartEndAfter);
        }
        if (this is IBattleStartEndAfterOver) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartEndAfterOver, (this as IBattleStartEndAfterOver).OnBattleStartEndAfterOver);
        }
        // Uses the same isPlayer ternary as InitBattleSkill, so it leaves the event that was
        // actually joined.
        if (this is IEnemyTurnPre) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnPre : EventName.playerTurnPre, (this as IEnemyTurnPre).OnEnemyTurnPre);
        }
        if (this is IEnemyTurnPreAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnPreAfter : EventName.playerTurnPreAfter, (this as IEnemyTurnPreAfter).OnEnemyTurnPreAfter);
        }
        if (this is IEnemyTurn) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurn : EventName.playerTurn, (this as IEnemyTurn).OnEnemyTurn);
        }
        if (this is IEnemyTurnAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnAfter : EventName.playerTurnAfter, (this as IEnemyTurnAfter).OnEnemyTurnAfter);
        }
        if (this is IEnemyTurnEndBefore && this is IEnemyTurnEndBefore) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnEndBefore : EventName.playerTurnEndBefore, (this as IEnemyTurnEndBefore).OnEnemyTurnEndBefore);
        }
        if (this is IEnemyTurnEnd) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnEnd : EventName.playerTurnEnd, (this as IEnemyTurnEnd).OnEnemyTurnEnd);
        }
        if (this is IEnemyTurnEndAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnEndAfter : EventName.playerTurnEndAfter, (this as IEnemyTurnEndAfter).OnEnemyTurnEndAfter);
        }
        if (this is IPlayerTurnInit) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnInit : EventName.enemyTurnInit, (this as IPlayerTurnInit).OnPlayerTurnInit);
        }
        if (this is IPlayerTurnPre) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnPre : EventName.enemyTurnPre, (this as IPlayerTurnPre).OnPlayerTurnPre);
        }
        if (this is IPlayerTurnPreAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnPreAfter : EventName.enemyTurnPreAfter, (this as IPlayerTurnPreAfter).OnPlayerTurnPreAfter);
        }
        if (this is ITurnCount) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnCount : EventName.enemyTurnCount, (this as ITurnCount).OnTurnCount);
        }
        if (this is IPlayerTurn) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurn : EventName.enemyTurn, (this as IPlayerTurn).OnPlayerTurn);
        }
        if (this is IPlayerTurnAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnAfter : EventName.enemyTurnAfter, (this as IPlayerTurnAfter).OnPlayerTurnAfter);
        }
        if (this is IPlayerTurnEndBefore) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnEndBefore : EventName.enemyTurnEndBefore, (this as IPlayerTurnEndBefore).OnPlayerTurnEndBefore);
        }
        if (this is IPlayerTurnEnd) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnEnd : EventName.enemyTurnEnd, (this as IPlayerTurnEnd).OnPlayerTurnEnd);
        }
        if (this is IPlayerTurnEndAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnEndAfter : EventName.enemyTurnEndAfter, (this as IPlayerTurnEndAfter).OnPlayerTurnEndAfter);
        }
        if (this is ITurnCaculatePre) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculatePre, (this as ITurnCaculatePre).OnTurnCaculatePre);
        }
        if (this is ITurnCaculate) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculate, (this as ITurnCaculate).OnTurnCaculate);
        }
        if (this is ITurnCaculateEnd) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEnd, (this as ITurnCaculateEnd).OnTurnCaculateEnd);
        }
        if (this is IClearLoadEnd) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.clearLoadEnd, (this as IClearLoadEnd).OnClearLoadEnd);
        }
        if (this is IBattleEnd) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleEnd, (this as IBattleEnd).OnBattleEnd);
        }
        if (this is IBattleClear) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleClear, (this as IBattleClear).OnBattleClear);
        }
        if (this is ITryLoadPower) {
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPower, (this as ITryLoadPower).OnTryLoadPower);
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerPreview, (this as ITryLoadPower).OnTryLoadPowerPreview);
        }
        if (this is IPowerToContainer) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerToContainer, (this as IPowerToContainer).OnPowerToContainer);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerToContainerPreview, (this as IPowerToContainer).OnPowerToContainerPreview);
        }
        if (this is ILoadPower) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPower, (this as ILoadPower).OnLoadPower);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPowerPreview, (this as ILoadPower).OnLoadPowerPreview);
        }
        if (this is IPowerLoading) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoading, (this as IPowerLoading).OnPowerLoading);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadingPreview, (this as IPowerLoading).OnPowerLoadingPreview);
        }
        if (this is IPowerLoaded) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoaded, (this as IPowerLoaded).OnPowerLoaded);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedPreview, (this as IPowerLoaded).OnPowerLoadedPreview);
        }
        if (this is IPowerLoadedAfter) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfter, (this as IPowerLoadedAfter).OnPowerLoadedAfter);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterPreview, (this as IPowerLoadedAfter).OnPowerLoadedAfterPreview);
        }
        if (this is IPowerLoadedAfterOver) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOver, (this as IPowerLoadedAfterOver).OnPowerLoadedAfterOver);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOverPreview, (this as IPowerLoadedAfterOver).OnPowerLoadedAfterOverPreview);
        }
        if (this is IUseListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, Action>(EventName.use, (this as IUseListener).OnUseListener);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, Action>(EventName.usePreview, (this as IUseListener).OnUseListenerPreview);
        }
        if (this is ICreatePower) {
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData>(EventName.createPower, (this as ICreatePower).OnCreatePower);
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.createPowerPreview, (this as ICreatePower).OnCreatePowerPreview);
        }
        if (this is ICreatedPower) {
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData>(EventName.createdPower, (this as ICreatedPower).OnCreatedPower);
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.createdPowerPreview, (this as ICreatedPower).OnCreatedPowerPreview);
        }
        if (this is ICreatedPowerByUnit) {
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.createdPowerByUnit, (this as ICreatedPowerByUnit).OnCreatedPowerByUnit);
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview, ShipUnitController>(EventName.createdPowerByUnitPreview, (this as ICreatedPowerByUnit).OnCreatedPowerByUnitPreview);
        }
        if (this is IClearPower) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.clearLoad, (this as IClearPower).OnClearPower);
        }
        if (this is IPowerChange) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.updatePowerShow, (this as IPowerChange).OnPowerChange);
        }
        // Per-frame handlers are removed from MonoManager, matching how they were added.
        if (this is IUpdater) {
            Singleton<MonoManager>.Instance().RemoveUpdateListener((this as IUpdater).OnUpdater);
        }
        if (this is ILateUpdater) {
            Singleton<MonoManager>.Instance().RemoveUpdateListener((this as ILateUpdater).OnLateUpdater);
        }
        if (this is IPowerPointUp) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerPointUp, (this as IPowerPointUp).OnPowerPointUp);
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerPointUpPreview, (this as IPowerPointUp).OnPowerPointUpPreview);
        }
        if (this is IPowerColorUp) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerColorUp, (this as IPowerColorUp).OnPowerColorUp);
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerColorUpPreview, (this as IPowerColorUp).OnPowerColorUpPreview);
        }
        if (this is ITurnCaculate_DamagePre) {
            Singleton<EventCenter>.Instance().RemoveEventListener<DamageMaker>(EventName.turnCaculate_DamagePre, (this as ITurnCaculate_DamagePre).OnTurnCaculate_DamagePre);
        }
        if (this is ITurnCaculate_Damaged) {
            Singleton<EventCenter>.Instance().RemoveEventListener<DamageMaker, int>(EventName.turnCaculate_Damaged, (this as ITurnCaculate_Damaged).OnTurnCaculate_Damaged);
        }
        if (this is IShieldHealed) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.shieldHealed, (this as IShieldHealed).OnShieldHealed);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.shieldHealedPreview, (this as IShieldHealed).OnShieldHealedPreview);
        }
        if (this is IShieldDamaged) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.shieldDamaged, (this as IShieldDamaged).OnShieldDamaged);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.shieldDamagedPreview, (this as IShieldDamaged).OnShieldDamagedPreview);
        }
        if (this is IHPDamagePre) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagePre, (this as IHPDamagePre).OnHPDamagePre);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagePrePreview, (this as IHPDamagePre).OnHPDamagePrePreview);
        }
        if (this is IHPDamaged) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, DynamicValue<int>>(EventName.hpDamaged, (this as IHPDamaged).OnHPDamaged);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagedPreview, (this as IHPDamaged).OnHPDamagedPreview);
        }
        if (this is IMoveCheck) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipController>(EventName.moveCheck, (this as IMoveCheck).OnMoveCheck);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipController>(EventName.moveCheckPreview, (this as IMoveCheck).OnMoveCheckPreview);
        }
        if (this is IMove) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, int>(EventName.moved, (this as IMove).OnMove);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, int>(EventName.movedPreview, (this as IMove).OnMovePreview);
        }
        if (this is IMoveNumChange) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.moveChangeInBattle, (this as IMoveNumChange).OnMoveNumChange);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.moveChangeInBattlePreview, (this as IMoveNumChange).OnMoveNumChangePreview);
        }
        if (this is IShieldBreak) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData>(EventName.shieldBreak, (this as IShieldBreak).OnShieldBreak);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipData>(EventName.shieldBreakPreview, (this as IShieldBreak).OnShieldBreakPreview);
        }
        if (this is IDestroyPowerCore) {
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData>(EventName.destroyPowerCore, (this as IDestroyPowerCore).OnDestroyPowerCore);
            Singleton<EventCenter>.Instance().RemoveEventListener<EnergyDataPreview>(EventName.destroyPowerCorePreview, (this as IDestroyPowerCore).OnDestroyPowerCorePreview);
        }
        if (this is ISleep) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.sleep, (this as ISleep).OnSleep);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.sleepPreview, (this as ISleep).OnSleepPreview);
        }
        if (this is IWake) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.wake, (this as IWake).OnWake);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.wakePreview, (this as IWake).OnWakePreview);
        }
        if (this is IExchange) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipCell, ShipCell>(EventName.exchange, (this as IExchange).OnExchange);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipCell, ShipCell>(EventName.exchangePreview, (this as IExchange).OnExchangePreview);
        }
        if (this is IExchangePre) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipCell, ShipCell>(EventName.exchangePre, (this as IExchangePre).OnExchangePre);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipCell, ShipCell>(EventName.exchangePrePreview, (this as IExchangePre).OnExchangePrePreview);
        }
        if (this is ILoadFullListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, object>(EventName.loadFull, (this as ILoadFullListener).OnLoadFullListener);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, object>(EventName.loadFullPreview, (this as ILoadFullListener).OnLoadFullListenerPreview);
        }
        if (this is IOverclockListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.overclock, (this as IOverclockListener).OnOverclockListner);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.overclockPreview, (this as IOverclockListener).OnOverclockListnerPreview);
        }
        if (this is IChargeListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, PowerData, DynamicValue<int>>(EventName.charge, (this as IChargeListener).OnChargeListener);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, PowerData, DynamicValue<int>>(EventName.chargePreview, (this as IChargeListener).OnChargeListenerPreview);
        }
        if (this is IChargeTriggerListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.chargeTrigger, (this as IChargeTriggerListener).OnChargeTriggerListener);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.chargeTriggerPreview, (this as IChargeTriggerListener).OnChargeTriggerListenerPreview);
        }
        if (this is ITriangleListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, PowerData>(EventName.triangle, (this as ITriangleListener).OnTriangleListener);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, PowerData>(EventName.trianglePreview, (this as ITriangleListener).OnTriangleListenerPreview);
        }
        if (this is ITriangleTriggerListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.triangleTrigger, (this as ITriangleTriggerListener).OnTriangleTriggerListener);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.triangleTriggerPreview, (this as ITriangleTriggerListener).OnTriangleTriggerListenerPreview);
        }
        if (this is ICountDownTriggerListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, Action>(EventName.countDownTrigger, (this as ICountDownTriggerListener).OnCountDownTriggerListener);
        }
        if (this is IBreak) {
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.breakTrigger, (this as IBreak).OnBreak);
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.breakTriggerPreview, (this as IBreak).OnBreakPreview);
        }
        if (this is IPowerAddedChange) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.powerAddedChange, (this as IPowerAddedChange).OnPowerAddedChange);
        }
        if (this is IPowerAddedAdd) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedAdd, (this as IPowerAddedAdd).OnPowerAddedAdd);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedAddPreview, (this as IPowerAddedAdd).OnPowerAddedAddPreview);
        }
        if (this is IPowerAddedRemove) {
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedRemove, (this as IPowerAddedRemove).OnPowerAddedRemove);
            Singleton<EventCenter>.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedRemovePreview, (this as IPowerAddedRemove).OnPowerAddedRemovePreview);
        }
        if (this is IWinListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<BattleResultInfo>(EventName.win, (this as IWinListener).OnWinListener);
        }
        if (this is ILoseListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<BattleResultInfo>(EventName.lose, (this as ILoseListener).OnLoseListener);
        }
        if (this is IEqualListener) {
            Singleton<EventCenter>.Instance().RemoveEventListener<BattleResultInfo>(EventName.equal, (this as IEqualListener).OnEqualListener);
        }
        if (this is IBattleResultCheck) {
            Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<ResultStatus>, ShipUnitController, ResultStatus>(EventName.battleResultCheck, (this as IBattleResultCheck).OnBattleResultCheck);
        }
        if (this is IDestroyUnit) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnit, (this as IDestroyUnit).OnDestroyUnit);
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnitPreview, (this as IDestroyUnit).OnDestroyUnitPreview);
        }
        // Finally drops every preview pair, including any a subclass added through
        // SignInDynamicValuePair, and detaches PreviewStart and PreviewEnd. The Count check skips
        // the removal when nothing is registered, for example after SignOutDynamicValuePair has
        // already emptied the map and removed them.
        if (dynamicValuePairs.Count > 0) {
            dynamicValuePairs.Clear();
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, PreviewEnd);
        }
    }

    /// <summary>
    /// True when other is on the same side as this skill's ship, comparing playerflag. Needs
    /// shipController to be set.
    /// </summary>
    protected bool IsSameFlag(ShipBaseController other) {
        if (other.playerflag == shipController.playerflag) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the side of the unit's ship controller.
    /// </summary>
    protected bool IsSameFlag(ShipUnitController other) {
        return IsSameFlag(other.shipController);
    }

    /// <summary>
    /// Compares other with this skill's own shipData using ==, so this overload means "the same
    /// ship" rather than just the same playerflag.
    /// </summary>
    protected bool IsSameFlag(ShipData other) {
        if (other == shipData) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects cells that are usable (status not None) and hold no unit, in grid traversal order.
    /// The result is empty when the grid has none.
    /// </summary>
    public List<ShipCell> GetEmptyShipCells() {
        List<ShipCell> shipCells = new List<ShipCell>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipCellStatus != ShipCellStatus.None && shipCell.shipUnitController == null) {
                shipCells.Add(shipCell);
            }
        });
        return shipCells;
    }

    /// <summary>
    /// Adds a unit once for each cell whose shipUnitController points to it.
    /// </summary>
    public List<ShipUnitController> GetShipUnits() {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null) {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// Same walk over the opposite ship. OppositeData returns null unless shipController is a
    /// PlayerShipController or an EnemyShipController, so one of those is required here.
    /// </summary>
    public List<ShipUnitController> GetOppositeShipUnits() {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        OppositeData().grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null) {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// Keeps only units whose tag equals Cannon exactly, using ==. GetDirUnitsByTag instead does a
    /// bit-mask test.
    /// </summary>
    public List<ShipUnitController> GetShipCannons() {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// Chooses the other ship by the runtime type of shipController and returns null for any other
    /// controller type. Callers that use .grid on the result need a player or enemy controller.
    /// </summary>
    protected ShipData OppositeData() {
        if (shipController is PlayerShipController) {
            return Singleton<BattleManager>.Instance().enemyShip.shipData;
        }
        else if (shipController is EnemyShipController) {
            return Singleton<BattleManager>.Instance().playerShip.shipData;
        }
        return null;
    }

    /// <summary>
    /// Same choice as OppositeData, but it returns the controller itself.
    /// </summary>
    protected ShipController OppositeController() {
        if (shipController is PlayerShipController) {
            return Singleton<BattleManager>.Instance().enemyShip;
        }
        else if (shipController is EnemyShipController) {
            return Singleton<BattleManager>.Instance().playerShip;
        }
        return null;
    }

    /// <summary>
    /// Cannons on the opposite ship, using the same exact Cannon test and the same controller-type
    /// requirement as GetOppositeShipUnits.
    /// </summary>
    protected List<ShipUnitController> GetOppositeShipCannons() {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        OppositeData().grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// Units on this ship whose tag equals Support exactly.
    /// </summary>
    protected List<ShipUnitController> GetShipSupports() {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Support) {
                shipUnits.Add(shipCell.shipUnitController);
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// The front column is the highest x for the player side (playerflag true) and the lowest x for
    /// the enemy side. The first pass finds that column among occupied cells; the second collects
    /// every unit there. Example: player units at x 1, 3 and 3 give column 3 and both units at x 3.
    /// </summary>
    protected List<ShipUnitController> GetShipUnitsFrontest() {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        if (shipController.playerflag) {
            // Stays -1 only when no occupied cell has x above -1; the empty list is then returned.
            int hasUnitCol = -1;
            shipData.grid.TraversalGridContent((ShipCell shipCell) => {
                if (shipCell.shipUnitController != null) {
                    if (shipCell.coor.x > hasUnitCol) {
                        hasUnitCol = shipCell.coor.x;
                    }
                }
            });
            if (hasUnitCol == -1) {
                return shipUnits;
            }
            else {
                shipData.grid.TraversalGridContent((ShipCell shipCell) => {
                    if (shipCell.shipUnitController != null) {
                        if (shipCell.coor.x == hasUnitCol) {
                            shipUnits.Add(shipCell.shipUnitController);
                        }
                    }
                });
            }
        }
        else {
            // Starts at 10 and only drops for x below 10. A grid with no units, or with units only
            // at x of 10 or more, returns the empty list.
            int hasUnitCol = 10;
            shipData.grid.TraversalGridContent((ShipCell shipCell) => {
                if (shipCell.shipUnitController != null) {
                    if (shipCell.coor.x < hasUnitCol) {
                        hasUnitCol = shipCell.coor.x;
                    }
                }
            });
            if (hasUnitCol == 10) {
                return shipUnits;
            }
            else {
                shipData.grid.TraversalGridContent((ShipCell shipCell) => {
                    if (shipCell.shipUnitController != null) {
                        if (shipCell.coor.x == hasUnitCol) {
                            shipUnits.Add(shipCell.shipUnitController);
                        }
                    }
                });
            }
        }
        return shipUnits;
    }

    /// <summary>
    /// Same front-column search, but over usable cells (status not None) whether or not they hold a
    /// unit. It returns the front edge of the ship's layout rather than its front units.
    /// </summary>
    protected List<ShipCell> GetShipCellsFrontest() {
        List<ShipCell> shipCells = new List<ShipCell>();
        if (shipController.playerflag) {
            // Same -1 start as GetShipUnitsFrontest, but every usable cell can raise it.
            int hasUnitCol = -1;
            shipData.grid.TraversalGridContent((ShipCell shipCell) => {
                if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.None) {
                    if (shipCell.coor.x > hasUnitCol) {
                        hasUnitCol = shipCell.coor.x;
                    }
                }
            });
            if (hasUnitCol == -1) {
                return shipCells;
            }
            else {
                shipData.grid.TraversalGridContent((ShipCell shipCell) => {
                    if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.None) {
                        if (shipCell.coor.x == hasUnitCol) {
                            shipCells.Add(shipCell);
                        }
                    }
                });
            }
        }
        else {
            // Same start of 10 as the enemy branch of GetShipUnitsFrontest, lowered by any usable
            // cell with a smaller x.
            int hasUnitCol = 10;
            shipData.grid.TraversalGridContent((ShipCell shipCell) => {
                if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.None) {
                    if (shipCell.coor.x < hasUnitCol) {
                        hasUnitCol = shipCell.coor.x;
                    }
                }
            });
            if (hasUnitCol == 10) {
                return shipCells;
            }
            else {
                // Same filter as the player branch, with the conditions in a different order.
                shipData.grid.TraversalGridContent((ShipCell shipCell) => {
                    if (shipCell != null && shipCell.coor.x == hasUnitCol && shipCell.shipCellStatus != ShipCellStatus.None) {
                        shipCells.Add(shipCell);
                    }
                });
            }
        }
        return shipCells;
    }

    /// <summary>
    /// Matches on the unit's own coor.y, not the cell's. A unit whose coor.y equals y is added once
    /// for every cell that references it.
    /// </summary>
    protected List<ShipUnitController> GetShipUnitsByLine(int y) {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null) {
                if (shipCell.shipUnitController.coor.y == y) {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// Returns every grid cell in row y, including cells with status None. The other cell helpers
    /// leave those out.
    /// </summary>
    protected List<ShipCell> GetShipCellsByLine(int y) {
        List<ShipCell> cells = new List<ShipCell>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell != null && shipCell.coor.y == y) {
                cells.Add(shipCell);
            }
        });
        return cells;
    }

    /// <summary>
    /// Units in row y (by the unit's coor) whose tag equals Cannon exactly.
    /// </summary>
    protected List<ShipUnitController> GetShipCannonsByLine(int y) {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null) {
                if (shipCell.shipUnitController.coor.y == y && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// Units in row y (by the unit's coor) whose tag equals Support exactly.
    /// </summary>
    protected List<ShipUnitController> GetShipSupportsByLine(int y) {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null) {
                if (shipCell.shipUnitController.coor.y == y && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Support) {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// Units whose own coor.x equals x, again once per referencing cell.
    /// </summary>
    protected List<ShipUnitController> GetShipUnitsByColumn(int x) {
        List<ShipUnitController> shipUnits = new List<ShipUnitController>();
        shipData.grid.TraversalGridContent((ShipCell shipCell) => {
            if (shipCell.shipUnitController != null) {
                if (shipCell.shipUnitController.coor.x == x) {
                    shipUnits.Add(shipCell.shipUnitController);
                }
            }
        });
        return shipUnits;
    }

    /// <summary>
    /// When the unit's skill passes LoadFullCheck, this calls its ILoadFull.OnLoadFull directly,
    /// broadcasts loadFull, and returns true; otherwise it returns false and nothing fires. The
    /// unit's skill must implement ILoadFull whenever the check passes, or the as-cast is null and
    /// the call throws.
    /// </summary>
    protected bool TriggerLoadFullTwice(ShipUnitController shipUnitController) {
        if (shipUnitController.skill.LoadFullCheck()) {
            (shipUnitController.skill as ILoadFull).OnLoadFull();
            // Passing this as the object argument lets ILoadFullListener handlers see which skill
            // caused the extra trigger.
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFull, shipUnitController, this);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Preview counterpart, using LoadFullCheckPreview, OnLoadFullPreview and loadFullPreview.
    /// </summary>
    protected bool TriggerLoadFullTwicePreview(ShipUnitController shipUnitController) {
        if (shipUnitController.skill.LoadFullCheckPreview()) {
            (shipUnitController.skill as ILoadFull).OnLoadFullPreview();
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFullPreview, shipUnitController, this);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fires OnLoadFull and the loadFull event with no check, so the target's skill must implement
    /// ILoadFull.
    /// </summary>
    protected void TriggerLoadFullTwiceWithOutCheck(ShipUnitController shipUnitController) {
        (shipUnitController.skill as ILoadFull).OnLoadFull();
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFull, shipUnitController, this);
    }

    /// <summary>
    /// Preview counterpart with no check.
    /// </summary>
    protected void TriggerLoadFullTwiceWithOutCheckPreview(ShipUnitController shipUnitController) {
        (shipUnitController.skill as ILoadFull).OnLoadFullPreview();
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFullPreview, shipUnitController, this);
    }

    /// <summary>
    /// True when target2 is among target1's four orthogonal neighbours that pass the NoLimit tag
    /// filter. As a side effect, it raises selectDirUnits, so ISelectDirUnits handlers can change
    /// the answer.
    /// </summary>
    protected bool IsAround(ShipUnitController target1, ShipUnitController target2) {
        bool check = false;
        GetAroundUnitsAction(target1, (ShipUnitController unit) => {
            if (unit == target2) {
                check = true;
            }
        }, ShipUnitTag.NoLimit);
        return check;
    }

    /// <summary>
    /// Adding the first pair subscribes the preview listeners. A key that is already registered is
    /// ignored, so its preview is neither replaced nor resynced. A new pair gets its preview value
    /// copied from the live value right away.
    /// </summary>
    protected void SignInDynamicValuePair(IDynamicValue dynamicValue, IDynamicValue preview) {
        if (dynamicValuePairs.Count == 0) {
            Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
            Singleton<EventCenter>.Instance().AddEventListener(EventName.previewEnd, PreviewEnd);
        }
        if (!dynamicValuePairs.ContainsKey(dynamicValue)) {
            dynamicValuePairs.Add(dynamicValue, preview);
            preview.SetValue(dynamicValue.GetValue());
        }
    }

    /// <summary>
    /// At the start of a preview, copies every live value into its preview copy, so preview
    /// calculations begin from the current state. The target argument is not used.
    /// </summary>
    private void PreviewStart(ShipUnitController target) {
        foreach (var iter in dynamicValuePairs) {
            iter.Value.SetValue(iter.Key.GetValue());
        }
    }

    /// <summary>
    /// When a preview ends, makes the same copy again, which throws away any changes made to the
    /// preview copies during the preview.
    /// </summary>
    private void PreviewEnd() {
        foreach (var iter in dynamicValuePairs) {
            iter.Value.SetValue(iter.Key.GetValue());
        }
    }

    /// <summary>
    /// Removes a pair, and when the last one goes, detaches PreviewStart and PreviewEnd.
    /// Dictionary.Remove on an absent key does nothing, but the count check still runs, so calling
    /// this on an empty map calls RemoveEventListener again.
    /// </summary>
    protected void SignOutDynamicValuePair(IDynamicValue dynamicValue) {
        dynamicValuePairs.Remove(dynamicValue);
        if (dynamicValuePairs.Count == 0) {
            Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
            Singleton<EventCenter>.Instance().RemoveEventListener(EventName.previewEnd, PreviewEnd);
        }
    }

    /// <summary>
    /// Forwards to the unit's LoadEnergy and returns its result unchanged.
    /// </summary>
    protected bool LoadEnery(ShipUnitController target, EnergyData energyData) {
        return target.LoadEnergy(energyData);
    }

    /// <summary>
    /// Preview counterpart, forwarding to LoadEnergyPreview.
    /// </summary>
    protected bool LoadEneryPreview(ShipUnitController target, EnergyData energyData) {
        return target.LoadEnergyPreview(energyData);
    }

    /// <summary>
    /// Builds the EnergyData directly from power and color instead of through PowerManager, so no
    /// creation events fire, unlike CreatePower.
    /// </summary>
    protected bool LoadEnery(ShipUnitController target, int power, PowerColor powerColor) {
        EnergyData energyData = new EnergyData(power, powerColor);
        return target.LoadEnergy(energyData);
    }

    /// <summary>
    /// Preview counterpart that also builds a plain EnergyData and calls LoadEnergyPreview.
    /// </summary>
    protected bool LoadEneryPreview(ShipUnitController target, int power, PowerColor powerColor) {
        EnergyData energyData = new EnergyData(power, powerColor);
        return target.LoadEnergyPreview(energyData);
    }

    /// <summary>
    /// Virtual batch creation delegated to PowerManager. It raises none of the create events that
    /// the single CreatePower raises.
    /// </summary>
    protected virtual List<EnergyData> CreatePowers(int count) {
        return Singleton<PowerManager>.Instance().CreatePowers(count);
    }

    /// <summary>
    /// Virtual batch preview creation, also without the create events.
    /// </summary>
    protected virtual List<EnergyDataPreview> CreatePowersPreview(int count) {
        return Singleton<PowerManager>.Instance().CreatePowersPreview(count);
    }

    /// <summary>
    /// Creates a new EnergyData with ori's power and color (refresh true, fromCore false), then
    /// raises createdPowerByUnit (for unit skills only), createPower and createdPower, in that
    /// order. If PowerManager returns null, the out value is null and no events fire.
    /// </summary>
    protected virtual void CopyPower(out EnergyData energyData, EnergyData ori) {
        energyData = Singleton<PowerManager>.Instance().Create(ori.power, ori.powerColor, true, false);
        if (energyData != null) {
            if (this is ShipUnitSkill) {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.createdPowerByUnit, energyData, (this as ShipUnitSkill).shipUnitController);
            }
            Singleton<EventCenter>.Instance().EventTrigger<EnergyData>(EventName.createPower, energyData);
            Singleton<EventCenter>.Instance().EventTrigger<EnergyData>(EventName.createdPower, energyData);
        }
    }

    /// <summary>
    /// The preview copy keeps ori's showPower and showPowerColor flags as well as its power and
    /// color, and raises the preview events in the same order.
    /// </summary>
    protected void CopyPowerPreview(out EnergyDataPreview energyDataPreview, EnergyDataPreview ori) {
        energyDataPreview = Singleton<PowerManager>.Instance().CreatePreview(ori.showPower, ori.showPowerColor, ori.power, ori.powerColor);
        if (energyDataPreview != null) {
            if (this is ShipUnitSkill) {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview, ShipUnitController>(EventName.createdPowerByUnitPreview, energyDataPreview, (this as ShipUnitSkill).shipUnitController);
            }
            Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.createPowerPreview, energyDataPreview);
            Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.createdPowerPreview, energyDataPreview);
        }
    }

    /// <summary>
    /// The int color is cast to PowerColor without a range check and passed on with refresh true
    /// and fromCore false.
    /// </summary>
    protected EnergyData CreatePower(int power, int powerColor) {
        return CreatePower(power, (PowerColor)powerColor, true, false);
    }

    /// <summary>
    /// Preview form of the int-color overload, with both power and color shown.
    /// </summary>
    protected EnergyDataPreview CreatePowerPreview(int power, int powerColor) {
        return CreatePowerPreview(power, (PowerColor)powerColor);
    }

    /// <summary>
    /// Uses the given power and takes the color from PowerManager.GetPowerColorByPowerCore, with
    /// fromCore false.
    /// </summary>
    protected EnergyData CreatePower(int power) {
        return CreatePower(power, Singleton<PowerManager>.Instance().GetPowerColorByPowerCore(), true, false);
    }

    /// <summary>
    /// The preview shows the power and hides the color, passing PowerColor.None.
    /// </summary>
    protected EnergyDataPreview CreatePowerPreview(int power) {
        return CreatePowerPreview(true, false, power, PowerColor.None);
    }

    /// <summary>
    /// Uses the given color and takes the power from GetPowerNumByPowerCore. fromCore is true here,
    /// unlike the power-only overload.
    /// </summary>
    protected EnergyData CreatePower(PowerColor powerColor) {
        return CreatePower(Singleton<PowerManager>.Instance().GetPowerNumByPowerCore(), powerColor, true, true);
    }

    /// <summary>
    /// The preview hides the power, passing 1, and shows the given color.
    /// </summary>
    protected EnergyDataPreview CreatePowerPreview(PowerColor powerColor) {
        return CreatePowerPreview(false, true, 1, powerColor);
    }

    /// <summary>
    /// Virtual. Takes both power and color from the core, with fromCore true.
    /// </summary>
    protected virtual EnergyData CreatePower() {
        return CreatePower(Singleton<PowerManager>.Instance().GetPowerNumByPowerCore(), Singleton<PowerManager>.Instance().GetPowerColorByPowerCore(), true, true);
    }

    /// <summary>
    /// Virtual. The preview hides both values, passing 1 and PowerColor.None.
    /// </summary>
    protected virtual EnergyDataPreview CreatePowerPreview() {
        return CreatePowerPreview(false, false, 1, PowerColor.None);
    }

    /// <summary>
    /// The real creation path that every CreatePower overload ends in. PowerManager.Create builds
    /// the power; if it is not null, createdPowerByUnit (only for a ShipUnitSkill, with its unit),
    /// then createPower, then createdPower are raised. On null, no event fires and null is
    /// returned.
    /// </summary>
    protected EnergyData CreatePower(int power, PowerColor powerColor, bool refresh = true, bool fromCore = false) {
        EnergyData energyData = Singleton<PowerManager>.Instance().Create(power, powerColor, refresh, fromCore);
        if (energyData != null) {
            if (this is ShipUnitSkill) {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyData, ShipUnitController>(EventName.createdPowerByUnit, energyData, (this as ShipUnitSkill).shipUnitController);
            }
            Singleton<EventCenter>.Instance().EventTrigger<EnergyData>(EventName.createPower, energyData);
            Singleton<EventCenter>.Instance().EventTrigger<EnergyData>(EventName.createdPower, energyData);
        }
        return energyData;
    }

    /// <summary>
    /// The preview creation path that the preview overloads reach. It mirrors CreatePower, raising
    /// the preview events in the same order, or none when PowerManager returns null.
    /// </summary>
    protected virtual EnergyDataPreview CreatePowerPreview(bool showPower, bool showPowerColor, int power, PowerColor powerColor) {
        EnergyDataPreview energyDataPreview = Singleton<PowerManager>.Instance().CreatePreview(showPower, showPowerColor, power, powerColor);
        if (energyDataPreview != null) {
            if (this is ShipUnitSkill) {
                Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview, ShipUnitController>(EventName.createdPowerByUnitPreview, energyDataPreview, (this as ShipUnitSkill).shipUnitController);
            }
            Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.createPowerPreview, energyDataPreview);
            Singleton<EventCenter>.Instance().EventTrigger<EnergyDataPreview>(EventName.createdPowerPreview, energyDataPreview);
        }
        return energyDataPreview;
    }

    /// <summary>
    /// Shows both the given power and the given color.
    /// </summary>
    protected virtual EnergyDataPreview CreatePowerPreview(int power, PowerColor powerColor) {
        return CreatePowerPreview(true, true, power, powerColor);
    }

    /// <summary>
    /// Runs the action on each orthogonal neighbour of target that survives the selectDirUnits
    /// event and the tag filter. Neighbours are looked up in the order down, left, right, up.
    /// </summary>
    protected void GetAroundUnitsAction(ShipUnitController target, Action<ShipUnitController> action, ShipUnitTag shipUnitTag) {
        ShipUnitControllersAction(GetDirUnitsByTag(target, shipUnitTag, Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up), action);
    }

    /// <summary>
    /// Looks up the unit in each direction and skips missing ones, raises selectDirUnits, then
    /// filters by tag. A unit is kept when all of its tag bits are within shipUnitTag. Example:
    /// asking for Cannon|Support, a Cannon unit gives (Cannon|Support) &amp; Cannon == Cannon and
    /// is kept, while a unit with any bit outside that mask is dropped.
    /// </summary>
    protected List<ShipUnitController> GetDirUnitsByTag(ShipUnitController target, ShipUnitTag shipUnitTag, params Vector2Int[] dirs) {
        List<ShipUnitController> shipUnitControllers = new List<ShipUnitController>();
        for (int i = 0; i < dirs.Length; i++) {
            ShipUnitController tmp = GetUnitByDir(target, dirs[i]);
            if (tmp != null) {
                shipUnitControllers.Add(tmp);
            }
        }
        // The event gets the list itself before filtering, so listeners can add or remove units.
        // Anything they add still goes through the tag filter below.
        Singleton<EventCenter>.Instance().EventTrigger<List<ShipUnitController>, ShipUnitTag, ShipUnitController, Vector2Int[]>(EventName.selectDirUnits, shipUnitControllers, shipUnitTag, target, dirs);
        // The lambda returns true for units whose tag has bits outside shipUnitTag; those are the
        // ones handed to ListRemoveByAction for removal.
        Utils.UtilsClass.ListRemoveByAction(shipUnitControllers, (ShipUnitController result) => {
            if ((shipUnitTag & result.shipUnitTag) == result.shipUnitTag) {
                return false;
            }
            return true;
        });
        return shipUnitControllers;
    }

    /// <summary>
    /// On the enemy ship (playerflag false), left and right are mirrored, so directions stay
    /// relative to the ship's facing. Example: an enemy unit at (3,2) asked for left gets (1,0),
    /// giving (4,2). The lookup uses the target's own shipData.
    /// </summary>
    private ShipUnitController GetUnitByDir(ShipUnitController target, Vector2Int dir) {
        if (!target.shipController.playerflag) {
            if (dir == Vector2Int.left || dir == Vector2Int.right) {
                dir *= -1;
            }
        }
        Vector2Int coor = dir + target.coor;
        return target.shipData.FindShipUnitByCoor(coor.x, coor.y);
    }


    /// <summary>
    /// Runs the action on each target in list order.
    /// </summary>
    private void ShipUnitControllersAction(List<ShipUnitController> targets, Action<ShipUnitController> action) {
        foreach (ShipUnitController target in targets) {
            action.Invoke(target);
        }
    }

    /// <summary>
    /// Returns null both when the grid has no cell at (x, y) and when the cell's status is None.
    /// </summary>
    protected ShipCell GetShipCell(int x, int y) {
        ShipCell shipCell = shipData.grid.GetContent(x, y);
        if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.None) {
            return shipCell;
        }
        return null;
    }

    /// <summary>
    /// Counts neighbour cells that exist, hold no unit and are usable. It goes through
    /// GetCellsByDirTarget, so ISelectDirCells handlers can change the count.
    /// </summary>
    protected int GetAroundEmptyCellsByTarget(ShipUnitController target) {
        List<ShipCell> shipCells = GetCellsByDirTarget(target, Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up);
        int num = 0;
        foreach (var iter in shipCells) {
            if (iter.shipUnitController == null && iter.shipCellStatus != ShipCellStatus.None) {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Collects the cell in each direction, skipping nulls, then raises selectDirCells with the
    /// list it returns. Unlike GetDirUnitsByTag, there is no tag filter and the cell's status is
    /// not checked.
    /// </summary>
    protected List<ShipCell> GetCellsByDirTarget(ShipUnitController target, params Vector2Int[] dirs) {
        List<ShipCell> shipCells = new List<ShipCell>();
        for (int i = 0; i < dirs.Length; i++) {
            ShipCell tmp = GetCellByDirTarget(target, dirs[i]);
            if (tmp != null) {
                shipCells.Add(tmp);
            }
        }
        Singleton<EventCenter>.Instance().EventTrigger<List<ShipCell>, ShipUnitController, Vector2Int[]>(EventName.selectDirCells, shipCells, target, dirs);
        return shipCells;
    }

    /// <summary>
    /// Uses the same left/right mirroring as GetUnitByDir, but reads this skill's shipData grid
    /// rather than the target's. The target should be on this skill's ship for the result to be its
    /// neighbour.
    /// </summary>
    private ShipCell GetCellByDirTarget(ShipUnitController target, Vector2Int dir) {
        if (!target.shipController.playerflag) {
            if (dir == Vector2Int.left || dir == Vector2Int.right) {
                dir *= -1;
            }
        }
        Vector2Int coor = dir + target.coor;
        return shipData.grid.GetContent(coor.x, coor.y);
    }

    /// <summary>
    /// Returns the raw grid content at coor, with no status filter.
    /// </summary>
    protected ShipCell GetCellByCoor(Vector2Int coor) {
        return shipData.grid.GetContent(coor.x, coor.y);
    }

    /// <summary>
    /// With shipCenterAsLine off, the center is the single cell at shipCenter. With it on, the next
    /// cell toward x+1 (player side) or x-1 (enemy side, by isPlayer) also counts. Example: center
    /// (4,2) on the player side checks (4,2) and (5,2). shipUnitController is read straight off the
    /// grid content, so both center coordinates must exist in the grid.
    /// </summary>
    protected List<ShipUnitController> GetShipCenterUnit() {
        List<ShipUnitController> result = new List<ShipUnitController>();
        if (!Define.defineValue.shipCenterAsLine) {
            var shipUnit = shipData.grid.GetContent(shipData.shipCenter.x, shipData.shipCenter.y).shipUnitController;
            if (shipUnit != null) {
                result.Add(shipUnit);
            }
        }
        else {
            var shipUnit1 = shipData.grid.GetContent(shipData.shipCenter.x, shipData.shipCenter.y).shipUnitController;
            if (shipUnit1 != null) {
                result.Add(shipUnit1);
            }
            var shipUnit2 = shipData.grid.GetContent(shipData.shipCenter.x + (isPlayer ? 1 : -1), shipData.shipCenter.y).shipUnitController;
            if (shipUnit2 != null) {
                result.Add(shipUnit2);
            }
        }
        return result;
    }

    /// <summary>
    /// Same center rule, returning cells. Missing cells are skipped, but cells with status None are
    /// included.
    /// </summary>
    protected List<ShipCell> GetShipCenterCell() {
        List<ShipCell> result = new List<ShipCell>();
        if (!Define.defineValue.shipCenterAsLine) {
            var shipCell = shipData.grid.GetContent(shipData.shipCenter.x, shipData.shipCenter.y);
            if (shipCell != null) {
                result.Add(shipCell);
            }
        }
        else {
            var shipCell1 = shipData.grid.GetContent(shipData.shipCenter.x, shipData.shipCenter.y);
            if (shipCell1 != null) {
                result.Add(shipCell1);
            }
            var shipCell2 = shipData.grid.GetContent(shipData.shipCenter.x + (isPlayer ? 1 : -1), shipData.shipCenter.y);
            if (shipCell2 != null) {
                result.Add(shipCell2);
            }
        }
        return result;
    }

    /// <summary>
    /// True when target is one of the units GetShipCenterUnit finds, so it follows the
    /// shipCenterAsLine setting.
    /// </summary>
    protected bool IsCenter(ShipUnitController target) {
        return GetShipCenterUnit().Contains(target);
    }

    /// <summary>
    /// Indexes the controller's per-row containers by row y. y must be a valid index into
    /// powerDataLineContainers.
    /// </summary>
    protected PowerDataLineContainer GetPowerDataLineContainer(int y) {
        return shipController.powerDataLineContainers[y];
    }

    /// <summary>
    /// Converts the result's row from battle-grid coordinates to this side's ship row through
    /// BattleManager, chosen by isPlayer. The unit's result actions are evaluated only when that
    /// row equals the unit's own row.
    /// </summary>
    protected void CheckBattleResult(BattleResultInfo battleResultInfo, ShipUnitController shipUnitController, DynamicValue<ResultStatus> resultCheck, Dictionary<ResultStatus, List<Action<DamageMaker>>> resultActionDic) {
        if ((isPlayer ? Singleton<BattleManager>.Instance().GetPlayerShipYByBattleGridY(battleResultInfo.y) : Singleton<BattleManager>.Instance().GetEnemyShipYByBattleGridY(battleResultInfo.y)) == shipUnitController.coor.y) {
            CheckBattleResultHandle(battleResultInfo, shipUnitController, resultCheck, resultActionDic);
        }
    }

    /// <summary>
    /// For each status in dic, tests whether that status counts as matching the actual result after
    /// listeners have had their say, collects the matching actions, and then runs them with the
    /// result's DamageMaker.
    /// </summary>
    private void CheckBattleResultHandle(BattleResultInfo battleResultInfo, ShipUnitController shipUnitController, DynamicValue<ResultStatus> resultCheck, Dictionary<ResultStatus, List<Action<DamageMaker>>> dic) {
        Dictionary<Action<DamageMaker>, ResultStatus> actionPairs = new Dictionary<Action<DamageMaker>, ResultStatus>();
        foreach (var iter in dic) {
            // The candidate status is written before the event is raised, so IBattleResultCheck
            // handlers see it and can replace it.
            resultCheck.Value = iter.Key;
            Singleton<EventCenter>.Instance().EventTrigger<DynamicValue<ResultStatus>, ShipUnitController, ResultStatus>(EventName.battleResultCheck, resultCheck, shipUnitController, battleResultInfo.resultStatus);
            // The test uses the value after all listeners have run. A listener can therefore make
            // the actions under one status fire on a different actual result.
            if (resultCheck.Value == battleResultInfo.resultStatus) {
                foreach (var iter2 in iter.Value) {
                    // actionPairs is keyed by the action. The same action listed under two
                    // matching statuses would make Dictionary.Add throw, so each action must match
                    // at most one status.
                    actionPairs.Add(iter2, iter.Key);
                }
            }
        }
        // Actions run only after every status has been checked, in the dictionary's iteration
        // order.
        foreach (var iter in actionPairs) {
            iter.Key(battleResultInfo.damageMaker);
            // A matched lose action runs twice for a player-side skill when loseTwice is set.
            // Example: dic {win:[A], lose:[B]} with an actual lose and no listener changes queues
            // only B, which then runs twice.
            if (iter.Value == ResultStatus.lose && Define.defineValue.loseTwice && isPlayer) {
                iter.Key(battleResultInfo.damageMaker);
            }
        }
    }

    /// <summary>
    /// Counts how many times action would run for the unit's current row result, without running
    /// anything. It uses the unit's own resultActionDic and resultCheck and raises the same
    /// battleResultCheck event for each status.
    /// </summary>
    protected int CheckResultPreview(ShipUnitController shipUnitController, Action<DamageMaker> action) {
        int value = 0;
        BattleResultInfo battleResultInfo = null;
        // The side used for the row lookup comes from the unit's ship controller, while the
        // doubling rule below uses this skill's isPlayer.
        if (shipUnitController.shipController.playerflag) {
            battleResultInfo = Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y);
        }
        else {
            battleResultInfo = Singleton<BattleManager>.Instance().GetBattleResultInfosByEnemyShipY(shipUnitController.coor.y);
        };
        foreach (var iter in shipUnitController.resultActionDic) {
            shipUnitController.resultCheck.Value = iter.Key;
            Singleton<EventCenter>.Instance().EventTrigger<DynamicValue<ResultStatus>, ShipUnitController, ResultStatus>(EventName.battleResultCheck, shipUnitController.resultCheck, shipUnitController, battleResultInfo.resultStatus);
            if (shipUnitController.resultCheck.Value == battleResultInfo.resultStatus) {
                if (iter.Value.Contains(action)) {
                    // Adds one for each matching status whose list contains action. Example:
                    // action under lose, actual lose, loseTwice on, player side gives 2.
                    value++;
                    if (iter.Key == ResultStatus.lose && Define.defineValue.loseTwice && isPlayer) {
                        value++;
                    }
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Stores value under id.ToString() in the shared talentGlobal table, inserting it or
    /// overwriting an existing entry.
    /// </summary>
    protected void SetTalentGlobalValue(int id, int value) {
        if (!Define.defineValue.talentGlobal.ContainsKey(id.ToString())) {
            Define.defineValue.talentGlobal.Add(id.ToString(), value);
        }
        else {
            Define.defineValue.talentGlobal[id.ToString()] = value;
        }
    }

    /// <summary>
    /// Returns the stored value, or 0 when the id has none. A stored 0 and a missing entry both
    /// read as 0.
    /// </summary>
    protected int GetTalentGlobalValue(int id) {
        if (!Define.defineValue.talentGlobal.ContainsKey(id.ToString())) {
            return 0;
        }
        return Define.defineValue.talentGlobal[id.ToString()];
    }

    /// <summary>
    /// With battleToFirstRoundTrigger on, the answer is true only in round 1 whatever equalTo is.
    /// Otherwise the round must equal equalTo exactly. Example: equalTo 3 in round 1 is true with
    /// the setting on and false with it off.
    /// </summary>
    protected bool IsBattleRoundEqualTo(int equalTo) {
        if (Define.defineValue.battleToFirstRoundTrigger) {
            if (Singleton<BattleManager>.Instance().round == 1) {
                return true;
            }
        }
        else {
            if (Singleton<BattleManager>.Instance().round == equalTo) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With battleToFirstRoundTrigger on, any round of 1 or more passes. Otherwise the round must
    /// be at least equalTo. Example: equalTo 3 in round 2 is true with the setting on and false
    /// with it off.
    /// </summary>
    protected bool IsBattleRoundGreaterEqualTo(int equalTo) {
        if (Define.defineValue.battleToFirstRoundTrigger) {
            if (Singleton<BattleManager>.Instance().round >= 1) {
                return true;
            }
        }
        else {
            if (Singleton<BattleManager>.Instance().round >= equalTo) {
                return true;
            }
        }
        return false;
    }
}
