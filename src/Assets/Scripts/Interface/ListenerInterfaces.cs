/*
 * Declares one small callback interface per game moment, covering battle, turns, power loading,
 * shop, events, cell exchange, damage and the unit lifecycle, so a class implements only the hooks
 * it handles. Most interfaces hold a single method. Many pair a live OnX method with an OnXPreview
 * twin, giving implementers a separate entry point for preview runs. All are standalone except
 * IOverclockTwo, which extends IOverclock, and ITwoStepUse, which extends IUse. The file holds
 * declarations only, so when each hook fires and in what order is set by the code that calls these
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IAdd
{
    /// <summary>
    /// An interface cannot require a non-null argument, so an implementer that dereferences
    /// itemTreasure relies on the caller passing a real item.
    /// </summary>
    void OnAdd(ItemTreasure itemTreasure);
}
public interface IAddAUnit
{
    void OnAddAUnit(UnitData unitData);
}
public interface IAddCoin
{
    /// <summary>
    /// IAddCoin and ICostCoin each take a plain int amount; the signature does not limit its sign
    /// or size, so implementers cannot assume it is positive.
    /// </summary>
    void OnAddCoin(int addNum);
}
public interface IAddMove_Normal
{
    void OnAddMove_Normal(ShipData shipData, int add);
}
public interface IBattleClear
{
    void OnBattleClear();
}
public interface IBattleEnd
{
    void OnBattleEnd();
}
public interface IBattleResultCheck
{
    /// <summary>
    /// Receives the outcome twice, as a DynamicValue&lt;ResultStatus&gt; and as a plain
    /// ResultStatus, together with the ShipUnitController involved.
    /// </summary>
    void OnBattleResultCheck(DynamicValue<ResultStatus> result, ShipUnitController shipUnitController, ResultStatus status);
}
public interface IBattleStart
{
    void OnBattleStart();
}
public interface IBattleStartEnd
{
    /// <summary>
    /// IBattleStartEnd, IBattleStartEndAfter and IBattleStartEndAfterOver are separate
    /// parameterless hooks; a class implementing several gets a distinct call for each, and their
    /// relative order comes from the caller.
    /// </summary>
    void OnBattleStartEnd();
}
public interface IBattleStartEndAfter
{
    void OnBattleStartEndAfter();
}
public interface IBattleStartEndAfterOver
{
    void OnBattleStartEndAfterOver();
}
public interface IBattleStartPre
{
    void OnBattleStartPre();
}
public interface IBattleStartPreBefore
{
    void OnBattleStartPreBefore();
}
public interface IBountyEventFinished
{
    void OnBountyEventFinished();
}
public interface IBreak
{
    void OnBreak();
    /// <summary>
    /// Like OnBreak, the preview method takes no arguments, so a preview implementation has only
    /// its own object state to work from.
    /// </summary>
    void OnBreakPreview();
}
public interface IBuy
{
    void OnBuy(Item item, ShopPrice shopPrice, int cost);
}
public interface ICharge
{
    void OnCharge();
    void OnChargePreview();
}
public interface IChargeListener
{
    /// <summary>
    /// The amount arrives as DynamicValue&lt;int&gt; alongside the unit and the PowerData; the
    /// preview overload has the identical signature, so both can forward to one shared private
    /// method.
    /// </summary>
    void OnChargeListener(ShipUnitController shipUnitController, PowerData powerData, DynamicValue<int> value);
    void OnChargeListenerPreview(ShipUnitController shipUnitController, PowerData powerData, DynamicValue<int> value);
}
public interface IChargeTriggerListener
{
    void OnChargeTriggerListener(ShipUnitController shipUnitController);
    void OnChargeTriggerListenerPreview(ShipUnitController shipUnitController);
}
public interface IClearLoadEnd
{
    void OnClearLoadEnd();
}
public interface IClearPower
{
    void OnClearPower();
}
public interface ICostCoin
{
    void OnCostCoin(int costNum);
}
public interface ICountDown
{
    void OnCountDown();
}
public interface ICountDownTriggerListener
{
    /// <summary>
    /// Hands over a System.Action with the unit; the implementer decides whether and when to invoke
    /// it, and if it never does, whatever that action performs does not happen.
    /// </summary>
    void OnCountDownTriggerListener(ShipUnitController shipUnitController, System.Action action);
}
public interface ICreatePower
{
    void OnCreatePower(EnergyData energyData);
    /// <summary>
    /// The live method gets EnergyData but the preview gets EnergyDataPreview. IPowerColorUp,
    /// IPowerPointUp and IDestroyPowerCore split their types the same way, so such pairs cannot
    /// share one body typed on a single argument.
    /// </summary>
    void OnCreatePowerPreview(EnergyDataPreview energyDataPreview);
}
public interface ICreatedPower
{
    void OnCreatedPower(EnergyData energyData);
    void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview);
}
public interface ICreatedPowerByUnit
{
    void OnCreatedPowerByUnit(EnergyData energyData, ShipUnitController shipUnitController);
    void OnCreatedPowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController);
}
public interface IEnemyTurn
{
    void OnEnemyTurn();
}
public interface IEnemyTurnAfter
{
    void OnEnemyTurnAfter();
}
public interface IEnemyTurnEnd
{
    void OnEnemyTurnEnd();
}
public interface IEnemyTurnEndAfter
{
    void OnEnemyTurnEndAfter();
}
public interface IEnemyTurnEndBefore
{
    void OnEnemyTurnEndBefore();
}
public interface IEnemyTurnPre
{
    void OnEnemyTurnPre();
}
public interface IEnemyTurnPreAfter
{
    void OnEnemyTurnPreAfter();
}
public interface IEnterShop
{
    void OnEnterShop();
}
public interface IEnteredShop
{
    void OnEnteredShop();
}
public interface IEqual
{
    void OnEqual(DamageMaker damageMaker);
}
public interface IEqualListener
{
    void OnEqualListener(BattleResultInfo battleResultInfo);
}
public interface IEventBountyStart
{
    void OnEventBountyStart(int id);
}
public interface IEventOver
{
    void OnEventOver();
}
public interface IEventStart
{
    void OnEventStart(EventGroupItem eventGroupItem);
}
public interface IExchange
{
    /// <summary>
    /// Receives the two cells as shipCell_1 and shipCell_2; nothing in the signature marks which
    /// side started the swap, so implementers handle the cells symmetrically unless the caller's
    /// order means otherwise.
    /// </summary>
    void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2);
    void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2);
}
public interface IExchangePre
{
    void OnExchangePre(ShipCell shipCell_1, ShipCell shipCell_2);
    void OnExchangePrePreview(ShipCell shipCell_1, ShipCell shipCell_2);
}
public interface IHPDamagePre
{
    /// <summary>
    /// IHPDamagePre and IHPDamaged carry the amount as DynamicValue&lt;int&gt;. The shield hooks
    /// and ITakeDamage_Normal pass a plain int by value, which an implementer can read but cannot
    /// change for the caller.
    /// </summary>
    void OnHPDamagePre(ShipData shipData, DynamicValue<int> value);
    void OnHPDamagePrePreview(ShipData shipData, DynamicValue<int> value);
}
public interface IHPDamaged
{
    void OnHPDamaged(ShipData shipData, DynamicValue<int> value);
    void OnHPDamagedPreview(ShipData shipData, DynamicValue<int> value);
}
public interface IHealDamage_Normal
{
    void OnHealDamage_Normal(ShipData shipData, int heal);
}
public interface ILeaveShop
{
    void OnLeaveShop();
}
public interface ILeavedShop
{
    void OnLeavedShop();
}
public interface ILoadFull
{
    void OnLoadFull();
    void OnLoadFullPreview();
}
public interface ILoadFullListener
{
    /// <summary>
    /// source is typed object, so an implementer has to type-test it, for example with is or as,
    /// before using anything type-specific; the caller may pass any type.
    /// </summary>
    void OnLoadFullListener(ShipUnitController shipUnitController, object source);
    void OnLoadFullListenerPreview(ShipUnitController shipUnitController, object source);
}
public interface ILoadPower
{
    void OnLoadPower(PowerData powerData);
    void OnLoadPowerPreview(PowerData powerData);
}
public interface ILoadPowerAfter
{
    void OnLoadPowerAfter(PowerData powerData);
    void OnLoadPowerAfterPreview(PowerData powerData);
}
public interface ILose
{
    void OnLose(DamageMaker damageMaker);
}
public interface ILoseListener
{
    void OnLoseListener(BattleResultInfo battleResultInfo);
}
public interface IMove
{
    /// <summary>
    /// y is a plain int next to the ShipController, and the signature gives no range for it.
    /// </summary>
    void OnMove(ShipController shipController, int y);
    void OnMovePreview(ShipController shipController, int y);
}
public interface IMoveCheck
{
    void OnMoveCheck(ShipController shipController);
    void OnMoveCheckPreview(ShipController shipController);
}
public interface IMoveNumChange
{
    void OnMoveNumChange(ShipData shipData, int offset);
    void OnMoveNumChangePreview(ShipData shipData, int offset);
}
public interface IOverclock
{
    void OnOverclock(PowerData powerData);
    void OnOverclockPreview(PowerData powerData);
}
public interface IOverclockListener
{
    /// <summary>
    /// The members are spelled OnOverclockListner and OnOverclockListnerPreview, and implementing
    /// classes must match that spelling exactly.
    /// </summary>
    void OnOverclockListner(ShipUnitController shipUnitController);
    void OnOverclockListnerPreview(ShipUnitController shipUnitController);
}
/// <summary>
/// An implementer must supply OnOverclock, OnOverclockPreview, OnOverclockTwo and
/// OnOverclockTwoPreview. Any lookup by IOverclock also finds IOverclockTwo implementers, so code
/// that dispatches on both interfaces separately can reach the same object twice.
/// </summary>
public interface IOverclockTwo : IOverclock
{
    void OnOverclockTwo(PowerData powerData);
    void OnOverclockTwoPreview(PowerData powerData);
}
public interface IPlayerTurn
{
    /// <summary>
    /// The player turn hooks from IPlayerTurnInit through IPlayerTurnEndAfter, like the enemy turn
    /// ones, are parameterless with no preview twins, so the call itself carries no turn number or
    /// side.
    /// </summary>
    void OnPlayerTurn();
}
public interface IPlayerTurnAfter
{
    void OnPlayerTurnAfter();
}
public interface IPlayerTurnEnd
{
    void OnPlayerTurnEnd();
}
public interface IPlayerTurnEndAfter
{
    void OnPlayerTurnEndAfter();
}
public interface IPlayerTurnEndBefore
{
    void OnPlayerTurnEndBefore();
}
public interface IPlayerTurnInit
{
    void OnPlayerTurnInit();
}
public interface IPlayerTurnPre
{
    void OnPlayerTurnPre();
}
public interface IPlayerTurnPreAfter
{
    void OnPlayerTurnPreAfter();
}
public interface IPowerAddedAdd
{
    void OnPowerAddedAdd(PowerData powerData, int add);
    void OnPowerAddedAddPreview(PowerData powerData, int add);
}
public interface IPowerAddedChange
{
    /// <summary>
    /// Unlike IPowerAddedAdd and IPowerAddedRemove, this hook has no preview twin and no amount,
    /// only the PowerData.
    /// </summary>
    void OnPowerAddedChange(PowerData powerData);
}
public interface IPowerAddedRemove
{
    void OnPowerAddedRemove(PowerData powerData, int remove);
    void OnPowerAddedRemovePreview(PowerData powerData, int remove);
}
public interface IPowerChange
{
    void OnPowerChange();
}
public interface IPowerColorUp
{
    void OnPowerColorUp(PowerController powerController);
    void OnPowerColorUpPreview(EnergyDataPreview energyDataPreview);
}
public interface IPowerLoaded
{
    void OnPowerLoaded(PowerData powerData);
    void OnPowerLoadedPreview(PowerData powerData);
}
public interface IPowerLoadedAfter
{
    void OnPowerLoadedAfter(PowerData powerData);
    void OnPowerLoadedAfterPreview(PowerData powerData);
}
public interface IPowerLoadedAfterOver
{
    void OnPowerLoadedAfterOver(PowerData powerData);
    void OnPowerLoadedAfterOverPreview(PowerData powerData);
}
public interface IPowerLoading
{
    void OnPowerLoading(PowerData powerData);
    void OnPowerLoadingPreview(PowerData powerData);
}
public interface IPowerPointUp
{
    void OnPowerPointUp(PowerController powerController);
    void OnPowerPointUpPreview(EnergyDataPreview energyDataPreview);
}
public interface IPowerToContainer
{
    void OnPowerToContainer(PowerData powerData);
    void OnPowerToContainerPreview(PowerData powerData);
}
public interface IPreviewEnd
{
    void OnPreviewEnd();
}
public interface IPreviewEndOver
{
    void OnPreviewEndOver();
}
public interface IPreviewStart
{
    void OnPreviewStart(ShipUnitController shipUnitController);
}
public interface IProcessInited
{
    void OnProcessInited();
}
public interface IProcessInitedAfter
{
    void OnProcessInitedAfter();
}
public interface IProcessNewArea
{
    void OnProcessNewArea();
}
public interface IRangeEffectCell
{
    /// <summary>
    /// Receives an Action&lt;ShipCell&gt;, and the implementer chooses which cells to invoke it on
    /// and how many times, possibly none. The sibling range interfaces use the same pattern with
    /// ShipCell or ShipUnitController.
    /// </summary>
    void OnRangeEffectCell(System.Action<ShipCell> action);
}
public interface IRangeEffectErrorCell
{
    void OnRangeEffectErrorCell(System.Action<ShipCell> action);
}

public interface IRangeEffectErrorUnit
{
    void OnRangeEffectErrorUnit(System.Action<ShipUnitController> action);
}
public interface IRangeEffectSelfCell
{
    void OnRangeEffectSelfCell(System.Action<ShipCell> action);
}
public interface IRangeEffectSelfUnit
{
    void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action);
}
public interface IRangeEffectUnit
{
    void OnRangeEffectUnit(System.Action<ShipUnitController> action);
}
public interface IRefreshShop
{
    void OnRefreshShop();
}
public interface IRemoveAUnit
{
    void OnRemoveAUnit(UnitData unitData);
}
public interface ISelectDirCells
{
    /// <summary>
    /// cells is a list supplied by the caller. dirs is a params array, so callers may pass any
    /// number of Vector2Int directions; calling with none yields an empty array rather than null.
    /// </summary>
    void OnSelectDirCells(List<ShipCell> cells, ShipUnitController target, params Vector2Int[] dirs);
}

public interface ISelectDirUnits
{
    /// <summary>
    /// Adds a ShipUnitTag argument before the target; dirs stays last because C# requires a params
    /// parameter to be final.
    /// </summary>
    void OnSelectDirUnits(List<ShipUnitController> units, ShipUnitTag tag, ShipUnitController target, params Vector2Int[] dirs);
}
public interface IShieldBreak
{
    void OnShieldBreak(ShipData shipData);
    void OnShieldBreakPreview(ShipData shipData);
}
public interface IShieldDamaged
{
    void OnShieldDamaged(ShipData shipData, int value);
    void OnShieldDamagedPreview(ShipData shipData, int value);
}
public interface IShieldHealed
{
    void OnShieldHealed(ShipData shipData, int value);
    void OnShieldHealedPreview(ShipData shipData, int value);
}
public interface ITakeDamage_Normal
{
    void OnTakeDamage_Normal(ShipData shipData,int damage);
}
public interface ISubMove_Normal
{
    /// <summary>
    /// Shares ITakeDamage_Normal's (ShipData, int) shape, and its int parameter is likewise named
    /// damage.
    /// </summary>
    void OnSubMove_Normal(ShipData shipData,int damage);
}
public interface ISleep
{
    void OnSleep(ShipUnitController shipUnitController);
    void OnSleepPreview(ShipUnitController shipUnitController);
}
public interface ITriangle
{
    void OnTriangle();
    void OnTrianglePreview();
}
public interface ITriangleListener
{
    void OnTriangleListener(ShipUnitController shipUnitController, PowerData powerData);
    void OnTriangleListenerPreview(ShipUnitController shipUnitController, PowerData powerData);
}
public interface ITriangleTriggerListener
{
    void OnTriangleTriggerListener(ShipUnitController shipUnitController);
    void OnTriangleTriggerListenerPreview(ShipUnitController shipUnitController);
}
public interface ITryLoadPower
{
    void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController);
    void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController);
}
public interface ITryLoadPowerAfter
{
    void OnTryLoadPowerAfter(EnergyData energyData, ShipUnitController shipUnitController);
    void OnTryLoadPowerAfterPreview(EnergyData energyData, ShipUnitController shipUnitController);
}
public interface ITurnCaculate
{
    void OnTurnCaculate();
}
public interface ITurnCaculateEnd
{
    void OnTurnCaculateEnd();
}
public interface ITurnCaculatePre
{
    void OnTurnCaculatePre();
}
public interface ITurnCount
{
    void OnTurnCount();
}
/// <summary>
/// Implementers also carry every IUse member. This interface adds a bool-returning OnTwoStepUse and
/// an OnUsePreview that takes a target unit.
/// </summary>
public interface ITwoStepUse : IUse
{
    /// <summary>
    /// This is the only method in these interfaces that returns a value, so callers can branch on
    /// its result.
    /// </summary>
    bool OnTwoStepUse();
    void OnUsePreview(ShipUnitController target);
}
public interface IUseListener
{
    /// <summary>
    /// Like ICountDownTriggerListener, passes a System.Action that the implementer may run or
    /// withhold, and the preview overload takes the same pair.
    /// </summary>
    void OnUseListener(ShipUnitController shipUnitController, System.Action action);
    void OnUseListenerPreview(ShipUnitController shipUnitController, System.Action action);
}
public interface IVacationEnd
{
    void OnVacationEnd();
}
public interface IVacationStart
{
    void OnVacationStart();
}
public interface IWake
{
    void OnWake(ShipUnitController shipUnitController);
    void OnWakePreview(ShipUnitController shipUnitController);
}
public interface IWin
{
    /// <summary>
    /// IWin, ILose and IEqual take the DamageMaker, while their Listener counterparts receive a
    /// BattleResultInfo; a class needing both views must implement both interfaces.
    /// </summary>
    void OnWin(DamageMaker damageMaker);
}
public interface IWinListener
{
    void OnWinListener(BattleResultInfo battleResultInfo);
}
public interface  IDestroyUnit
{
    /// <summary>
    /// IDestroyUnit and IDestroyUnitAfter have matching signatures, so a class implementing both
    /// can tell the two stages apart only by which method is called.
    /// </summary>
    void OnDestroyUnit(ShipUnitController target);
    void OnDestroyUnitPreview(ShipUnitController target);
}
public interface IDestroyUnitAfter
{
    void OnDestroyUnitAfter(ShipUnitController target);
    void OnDestroyUnitAfterPreview(ShipUnitController target);
}
public interface IDestroyPowerCore
{
    void OnDestroyPowerCore(EnergyData energyData );
    void OnDestroyPowerCorePreview(EnergyDataPreview energyData );
}
public interface ITurnCaculate_DamagePre
{
    /// <summary>
    /// The pre-damage hook gets only the DamageMaker. ITurnCaculate_Damaged also passes the damage
    /// as a plain int, which implementers can read but not change for the caller.
    /// </summary>
    void OnTurnCaculate_DamagePre(DamageMaker damageMaker);
}
public interface ITurnCaculate_Damaged
{
    void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage);
}
