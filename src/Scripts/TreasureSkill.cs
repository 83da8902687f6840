/*
 * Treasure skills, each a TreasureSkill subclass that reacts to the game hooks named by the
 * interfaces it implements: battle start and end, turn phases, power loading, shop events and the
 * moment its item is added. Many hooks come in pairs, where the live method calls LoadPower and
 * Blink and the Preview twin makes the same decision but calls LoadPowerPreview,
 * CreatePowerPreview and BlinkPreview instead. IRangeEffectUnit and IRangeEffectSelfUnit methods
 * walk the same units that the live effect targets and hand each one to a caller-supplied action,
 * so each range method must follow any change to its effect's selection. IAdd handlers compare the
 * added item with this.itemTreasure, so only the item that owns the skill runs the effect.
 * Per-skill state lives in the base fields args, count and num, and in globals such as
 * Define.defineValue and the singleton managers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Gives a cannon args[0] extra power whenever a power of 1 is loaded into it. The energy is
/// recorded when the load is first tried, so the bonus still applies if the power value has changed
/// by the time it is loaded.
/// </summary>
public class TS_OnePointPower : TreasureSkill,IPowerLoaded,IRangeEffectUnit,ITryLoadPower,IPreviewStart
{
    /// <summary>
    /// Live record of energies of power 1 that were tried on same-flag cannons. The list is cleared
    /// only in InitBattleSkill, so its entries last for the whole battle.
    /// </summary>
    List<EnergyData> energyDatas = new List<EnergyData>();
    /// <summary>
    /// Preview counterpart of energyDatas, which OnPreviewStart empties before each preview.
    /// </summary>
    List<EnergyData> energyDatasPreview = new List<EnergyData>();
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        energyDatas.Clear();
        energyDatasPreview.Clear();
    }
    public void OnPowerLoaded(PowerData powerData)
    {
        // Loads into units of another flag are ignored.
        if(!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Matches either a 1-power load into a cannon right now, or an energy recorded earlier by
        // OnTryLoadPower, compared by reference on powerData.from.
        if((powerData.power==1&&powerData.shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
            ||energyDatas.Contains(powerData.from))
        {
            // The bonus is a separate PowerExtra load of args[0]. For example, with args[0]=2,
            // loading a 1 into a cannon adds 2 more.
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            Blink();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if ((powerData.power == 1 && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            || energyDatasPreview.Contains(powerData.from))
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            BlinkPreview();
        }
    }

    /// <summary>
    /// Reports every cannon of the ship, which matches the units the bonus can reach.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            action(unit);
        }
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        // Clears the preview record so energies tried in an earlier preview cannot trigger the
        // bonus in this one.
        energyDatasPreview.Clear();
    }
    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        // Uses the same test as the first branch of OnPowerLoaded, so any energy recorded here
        // also qualifies when it is later loaded.
        if (energyData.power == 1 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatas.Add(energyData);
        }
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyData.power == 1 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatasPreview.Add(energyData);
        }
    }
}
/// <summary>
/// Recolours every newly created power of value 1 to purple.
/// </summary>
public class TS_OnePointPurple : TreasureSkill, ICreatePower
{
    public void OnCreatePower(EnergyData energyData)
    {
        // Powers that are already purple are skipped, so Blink fires only when the colour really
        // changes.
        if (energyData.power == 1 && energyData.powerColor!=PowerColor.Purple)
        {
            energyData.powerColor = PowerColor.Purple;
            Blink();
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
        // The preview only changes powers whose value and colour are both shown.
        if(!energyDataPreview.showPower||!energyDataPreview.showPowerColor)
        {
            return;
        }
        if (energyDataPreview.power == 1 && energyDataPreview.powerColor != PowerColor.Purple)
        {
            energyDataPreview.powerColor = PowerColor.Purple;
            BlinkPreview();
        }
    }
}
/// <summary>
/// At each turn calculation, creates a power when no cannon slot holds a non-white power. Empty
/// slots are ignored, so a ship with no loaded slots, or no cannons, also gets the power.
/// </summary>
public class TS_OnlyLoadWhite : TreasureSkill, ITurnCaculate
{
    public void OnTurnCaculate()
    {
        foreach (var unit in GetShipCannons())
        {
            foreach (var slot in unit.unitSlots)
            {
                if (slot.powerData!=null && slot.powerData.powerColor != PowerColor.White)
                {
                    // The first non-white power ends the check, and no power is created or
                    // blinked.
                    return;
                }
            } 
        }
        CreatePower();
        Blink();
    }
}
/// <summary>
/// Each time a same-flag unit overclocks, every cannon of the ship receives 1 extra power.
/// </summary>
public class TS_OverclockAllCannonPowerUp : TreasureSkill,IOverclockListener,IRangeEffectUnit,IRangeEffectSelfUnit
{
    public void OnOverclockListner(ShipUnitController shipUnitController)
    {
        if(!IsSameFlag(shipUnitController))
        {
            return;
        }
        foreach(var unit in GetShipCannons())
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, 1));
        }
        Blink();
    }

    public void OnOverclockListnerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        foreach (var unit in GetShipCannons())
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, 1));
        }
        BlinkPreview();
    }

    /// <summary>
    /// The triggering units are those whose skill implements IOverclock.
    /// </summary>
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach(var unit in GetShipUnits())
        {
            if(unit.skill is IOverclock)
            {
                action(unit);
            }
        }
    }

    /// <summary>
    /// Cannons are reported only if the ship has at least one IOverclock unit, because without one
    /// the bonus can never fire.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        bool get = false;
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is IOverclock)
            {
                get = true;
                // One overclock unit is enough, so the search stops at the first one found.
                break;
            }
        }
        if(get)
        {
            foreach (var unit in GetShipCannons())
            {
                action(unit);
            }
        }
    }
}
/// <summary>
/// At battle start, lowers by 1 the Buff_Overclock count of every unit whose skill is IOverclock.
/// </summary>
public class TS_OverclockLowerLimit : TreasureSkill,IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach(var unit in GetShipUnits())
        {
            if(unit.skill is IOverclock)
            {
                // Relies on every IOverclock unit carrying a Buff_Overclock.
                unit.GetBuff<Buff_Overclock>().count.Value -= 1;
            }
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is IOverclock)
            {
                action(unit);
            }
        }
    }
}
/// <summary>
/// At battle start, adds args[0] slots to each unit chosen by OnRangeEffectUnit, so the live effect
/// and the range display share one selection.
/// </summary>
public class TS_OverclockMoreSlot : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit(unit =>
        {
            unit.AddSlotInBattle(args[0]);
        });
        Blink();
    }

    /// <summary>
    /// In battle, selects the IOverclock units whose Buff_Overclock limits contain the highest
    /// value, keeping every unit tied at that value. Out of battle, it reports all IOverclock
    /// units.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        List<ShipUnitController> controllers = new List<ShipUnitController>();
        if (Singleton<BattleManager>.Instance().inBattle)
        {
            foreach (var unit in GetShipUnits())
            {
                if (unit.skill is IOverclock)
                {
                    // The first overclock unit found becomes the current leader without any
                    // comparison.
                    if (controllers.Count == 0)
                    {
                        controllers.Add(unit);
                    }
                    else
                    {
                        List<int> limits = new List<int>();
                        // maxLimit is rebuilt from the limits of the current leader,
                        // controllers[0], for each candidate. If the leader has no Buff_Overclock,
                        // the candidate is not compared and is left out.
                        int maxLimit = 0;
                        Buff_Overclock buff = controllers[0].GetBuff<Buff_Overclock>();
                        if (buff != null)
                        {
                            buff.GetLimits(ref limits);
                            for (int i = 0; i < limits.Count; i++)
                            {
                                if (maxLimit <= limits[i])
                                {
                                    maxLimit = limits[i];
                                }
                            }
                            var unitLimits = new List<int>();
                            unit.GetBuff<Buff_Overclock>().GetLimits(ref unitLimits);
                            foreach (var limit in unitLimits)
                            {

                                // A higher limit replaces the whole selection and raises maxLimit.
                                // Later limits of the same unit are compared against the new
                                // maximum. For example, with a leader whose limits are [3,5] and a
                                // candidate whose limits are [4,6], the max is 5, the 6 wins, and
                                // controllers becomes [candidate].
                                if (limit > maxLimit)
                                {
                                    controllers.Clear();
                                    controllers.Add(unit);
                                    maxLimit = limit;
                                }
                                else if (limit == maxLimit && !controllers.Contains(unit))
                                {
                                    controllers.Add(unit);
                                }
                            }
                        }
                    }

                }
            }
        }
        else
        {
            // Outside battle, the max-limit selection is skipped.
            foreach (var unit in GetShipUnits())
            {
                if (unit.skill is IOverclock)
                {
                    action(unit);
                }
            }
            // This return skips the final loop, so no unit receives the action twice.
            return;
        }
        if (controllers.Count > 0)
        {
            foreach (var unit in controllers)
            {
                action(unit);
            }
        }
    }
}
/// <summary>
/// After the player's turn, raises the leftmost energy in hand by 1. With no such energy, nothing
/// happens and nothing blinks.
/// </summary>
public class TS_PointUpByTurn : TreasureSkill,IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        EnergyData energyData = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyData();
        if (energyData!=null)
        {
            energyData.power+=1;
            Blink();
        }
    }
}
/// <summary>
/// Whenever a same-flag unit's added power grows by add, the same amount is loaded again as extra
/// power. For example, add=2 gives 2 extra.
/// </summary>
public class TS_PowerAddedAddPower : TreasureSkill, IPowerAddedAdd, IRangeEffectUnit
{
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Zero or negative changes are ignored.
        if (add > 0)
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, add));
            Blink();
        }
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (add > 0)
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, add));
            BlinkPreview();
        }
    }

    /// <summary>
    /// Reports every cannon as a possible target.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            action(unit);
        }
    }
}
/// <summary>
/// In the pre-turn phase of battle round 3 only, creates a purple power with args[0] as its first
/// argument.
/// </summary>
public class TS_PowerByThirdTurn : TreasureSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if(IsBattleRoundEqualTo(3))
        {
            CreatePower(args[0], PowerColor.Purple, true, false);
            Blink();
        }
    }
}
/// <summary>
/// When battle start finishes, passes args[0] to SetHP_Battle on the current player ship data.
/// </summary>
public class TS_PrepareArmor : TreasureSkill, IBattleStartEnd
{
    public void OnBattleStartEnd()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Battle(args[0]);
    }
}
/// <summary>
/// After turn calculation, turns purple the hand energy returned by GetGreatestHandPowerLowerColor,
/// if there is one.
/// </summary>
public class TS_PurpleHighPoint : TreasureSkill,ITurnCaculateEnd
{
    public void OnTurnCaculateEnd()
    {
        EnergyData energyData = Singleton<PowerManager>.Instance().GetGreatestHandPowerLowerColor();
        if(energyData!=null)
        {
            energyData.powerColor = PowerColor.Purple;
            Blink();
        }
    }
}
/// <summary>
/// After the player's turn, adds 1 to every purple energy in hand. Blink fires even when no purple
/// energy is present.
/// </summary>
public class TS_PurpleIncrease : TreasureSkill,IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        foreach(var energyData in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            if(energyData.powerColor==PowerColor.Purple)
            {
                energyData.power++;
            }
        }
        Blink();
    }
}
/// <summary>
/// Adding this item sets the global raceDaysSub flag.
/// </summary>
public class TS_RaceDaysOff : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure==itemTreasure)
        {
            Define.defineValue.raceDaysSub = true;
        }
    }
}
/// <summary>
/// Adding this item grants one random treasure drawn under the OnlyRare_3 limit.
/// </summary>
public class TS_RandomTalent : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure == itemTreasure)
        {
            Singleton<ItemManager>.Instance().AddTreasure(RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.OnlyRare_3), 1);
        }
    }
}
/// <summary>
/// Adding this item grants a random ship unit drawn by the genera in args[0]. A null draw grants
/// nothing.
/// </summary>
public class TS_RandomUnitByGenera : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure==itemTreasure)
        {
            var unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0], RandomRareLimit.Null, RandomUnitLimit.Null);
            if(unitData!=null)
            {
                Singleton<ItemManager>.Instance().AddItem(unitData);
            }
        }
    }
}
/// <summary>
/// At battle start, adds half of each ICharge unit's charge limit, rounded up, to its current
/// count.
/// </summary>
public class TS_ReduceLimitEndEmpty : TreasureSkill,IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach(var unit in GetShipUnits())
        {
            if(unit.skill is ICharge)
            {
                var buff = unit.GetBuff<Buff_Charge>();
                // Division is done in floating point and then rounded up. For example, countLimit
                // 5 gives 2.5 and then 3, and countLimit 4 gives 2.
                int half = (int)System.Math.Ceiling(buff.countLimit.Value / 2.0f);
                // Relies on every ICharge unit carrying a Buff_Charge.
                buff.count.Value += half;
            }
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach(var unit in GetShipUnits())
        {
            if(unit.skill is ICharge)
            {
                action(unit);
            }
        }
    }
}
/// <summary>
/// Adding this item raises the global shop refresh count by 1.
/// </summary>
public class TS_RefreshShop : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure==itemTreasure)
        {
            Define.defineValue.refreshShopTimes++;
            // A shop panel that already exists is told about the extra refresh, so its count
            // matches the global value. This does not depend on the panel being active.
            var panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
            if (panel != null)
            {
                panel.AddRefreshTimes(1);
            }
        }
    }
}
/// <summary>
/// Keeps the skill's count equal to the global enemy wanted reroll count, and raises that count
/// when the item is added.
/// </summary>
public class TS_RefreshWanted : TreasureSkill,IAdd
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        // The listener re-syncs count on every wanted refresh. It is registered here and removed
        // in RemoveNormalSkill, so the two calls must stay paired.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedRefresh, WantedRefresh);
        count.Value = Define.defineValue.enemyWantedRerollCount;
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedRefresh, WantedRefresh);
    }
    void WantedRefresh()
    {
        count.Value = Define.defineValue.enemyWantedRerollCount;
    }
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure==itemTreasure)
        {
            // Raises the global reroll count by args[0], then mirrors the new total into count.
            Define.defineValue.enemyWantedRerollCount += args[0];
            count.Value = Define.defineValue.enemyWantedRerollCount;
            // onBossSuccessive decides whether the refresh button is re-enabled on the plain
            // wanted panel or on the wanted panel inside the boss fight history. In each case this
            // happens only when that panel is active.
            if(!Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
            {
                var wantedPanel = Singleton<UIManager>.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel);
                if(wantedPanel!=null&&wantedPanel.gameObject.activeInHierarchy)
                {
                    wantedPanel.ActiveRefreshButton();
                }
            }
            else
            {
                var bossPanel = Singleton<UIManager>.Instance().GetPanel<HistoryBossFight>(FilePath.historyBossFight);
                if(bossPanel!=null&&bossPanel.gameObject.activeInHierarchy)
                {
                    bossPanel.wantedPanel.ActiveRefreshButton();
                }
            }
            //作用多次
            foreach(var treasure in Singleton<ItemManager>.Instance().treasures)
            {
                // Other owned treasures with the same treasureID get the same count, so every copy
                // shows the shared global total.
                if(treasure!=this.itemTreasure)
                {
                    if(this.itemTreasure.treasureID==treasure.treasureID&&treasure.skill!=null)
                    {
                        treasure.skill.count.Value = Define.defineValue.enemyWantedRerollCount;
                    }
                }
            }
        }
    }
}
/// <summary>
/// Adding this item builds the talent skill of the talent record with ID args[0] through
/// reflection, initialises it with this ship's data, then runs its process-init hooks.
/// </summary>
public class TS_SameTalentTrigger : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(itemTreasure == this.itemTreasure)
        {
            var data = Tool.Database.DataTalentManager.Instance().GetDataByID(args[0]);
            if(data!=null)
            {
                // The type is resolved by name from the record's SkillPath. A name that cannot be
                // resolved is logged and stops the effect.
                var type = System.Type.GetType(FilePath.GetNameWithPath(data.SkillPath));
                if (type == null)
                {
                    DebugLog.LogError(FilePath.GetNameWithPath(data.SkillPath) + " Path is Invalid");
                    return;
                }
                var skill = System.Activator.CreateInstance(type) as TalentSkill;
                skill.InitData(shipData,null,data);
                // IProcessInited runs before IProcessInitedAfter, matching their names.
                if(skill is IProcessInited)
                {
                    (skill as IProcessInited).OnProcessInited();
                }
                if(skill is IProcessInitedAfter)
                {
                    (skill as IProcessInitedAfter).OnProcessInitedAfter();
                }
            }
        }
    }
}
/// <summary>
/// Adding this item calls SetTalentGlobalValue(args[0], args[1]).
/// </summary>
public class TS_SetTalentValue : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure==itemTreasure)
        {
            SetTalentGlobalValue(args[0], args[1]);
        }
    }
}
public class TS_SetTalentValue_BothSideMaster : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            // The arguments are passed in the opposite order to TS_SetTalentValue, so this item's
            // args are laid out reversed.
            SetTalentGlobalValue(args[1], args[0]);
            foreach(var talent in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            {
                // Each TA_BothSideMaster talent of the current pilot re-runs Check, so it reacts
                // to the value just set.
                if(talent is TA_BothSideMaster)
                {
                    (talent as TA_BothSideMaster).Check();
                }
            }
        }
    }
}
/// <summary>
/// Creates a power whenever the shield of a same-flag ship breaks.
/// </summary>
public class TS_ShieldBreakCore : TreasureSkill,IShieldBreak
{
    public void OnShieldBreak(ShipData shipData)
    {
        if(IsSameFlag(shipData))
        {
            CreatePower();
            Blink();
        }
    }

    public void OnShieldBreakPreview(ShipData shipData)
    {
        if(IsSameFlag(shipData))
        {
            CreatePowerPreview();
            BlinkPreview();
        }
    }
}
/// <summary>
/// When a shop unit whose data Type is 1 is bought, adds two AddPowerAdded refits to that unit's
/// data, so the refit is listed twice. Other purchases are ignored.
/// </summary>
public class TS_ShopCannonAdded : TreasureSkill, IBuy
{
    public void OnBuy(Item item, ShopPrice shopPrice,int cost)
    {
        if (item is ShopItemUnit)
        {
            if ((item as ShopItemUnit).unitData.GetData().Type == 1)
            {
                (item as ShopItemUnit).unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
                (item as ShopItemUnit).unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
            }
        }
    }
}
/// <summary>
/// Adding this item raises the global shop discount by args[0].
/// </summary>
public class TS_ShopDiscount : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure==itemTreasure)
        {
            Define.defineValue.shopDiscount += args[0];
            var shopPanel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
            if(shopPanel!=null && shopPanel.gameObject.activeInHierarchy)
            {
                // An active shop panel receives only the increment, not the new total.
                shopPanel.RefreshDiscount(args[0]);
            }
        }
    }
}
/// <summary>
/// On each shop refresh, makes every listed treasure whose Rare value is 0 free, then redraws the
/// prices.
/// </summary>
public class TS_ShopFreeNormalTreasure : TreasureSkill, IRefreshShop
{
    public void OnRefreshShop()
    {
        var panel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
        if(panel==null)
        {
            // With no shop panel, nothing is changed and nothing blinks.
            return;
        }
        foreach (var treasure in panel.itemTreasures)
        {
            if(treasure.dataTreasure.Rare==0)
            {
                treasure.price.free = true;
            }
        }
        panel.RefreshPrice();
        Blink();
    }
}
/// <summary>
/// Adding this item gives args[0] coins to the wanted process.
/// </summary>
public class TS_StarCoinBag : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure==itemTreasure)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        }
    }
}
/// <summary>
/// Before battle, turns the player's star coins into extra max shield, and removes that extra again
/// when the battle is cleared.
/// </summary>
public class TS_StarShield : TreasureSkill, IBattleStartPreBefore, IBattleClear
{
    public void OnBattleClear()
    {
        // num holds the shield that was granted, so an exact negative amount can be removed and
        // then reset. A zero value means nothing was granted.
        if (num.Value == 0)
        {
            return;
        }
        (shipController.shipData as PlayerShipData).SetMaxShield(-num.Value);
        num.Value = 0;
    }

    public void OnBattleStartPreBefore()
    {
        // Integer division happens before multiplication. For example, 25 coins with args [10,3]
        // gives 25/10=2, and 2*3 is 6 shield.
        int shield = Singleton<WantedManager>.Instance().wantedProcess.starCoin / args[0] * args[1];
        if(shield<=0)
        {
            return;
        }
        // num accumulates the grant, and the ship data is cast to PlayerShipData, so the owner
        // must be a player ship.
        num.Value += shield;
        (shipController.shipData as PlayerShipData).SetMaxShield(shield);
        Blink();
    }
}
public class TS_StartDownCannonPowerUp : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (var unit in GetShipCannonsByLine(0))
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannonsByLine(0))
        {
            action(unit);
        }
    }
}
public class TS_StartMidCannonPowerUp : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (var unit in GetShipCannonsByLine(1))
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannonsByLine(1))
        {
            action(unit);
        }
    }
}
/// <summary>
/// In round 1 only, after the pre-turn phase, gives every cannon args[0] extra power.
/// </summary>
public class TS_StartPower : TreasureSkill, IPlayerTurnPreAfter, IRangeEffectUnit
{
    public void OnPlayerTurnPreAfter()
    {
        if (IsBattleRoundEqualTo(1))
        {
            foreach (var cannon in GetShipCannons())
            {
                cannon.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            Blink();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var cannon in GetShipCannons())
        {
            action(cannon);
        }
    }
}
/// <summary>
/// At battle start, gives every cannon args[0] added power.
/// </summary>
public class TS_StartPowerUp : TreasureSkill, IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach(var unit in GetShipCannons())
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            action(unit);
        }
    }
}
/// <summary>
/// When battle start ends, gives 1 added power to each cannon with the most slots, including every
/// cannon tied for the most.
/// </summary>
public class TS_StartSlotMostAdded : TreasureSkill, IBattleStartEndAfter, IRangeEffectUnit
{
    public void OnBattleStartEndAfter()
    {
        // For example, slot counts 3, 5 and 5 give max 5, and two cannons are loaded. With no
        // cannons, nothing is loaded, but Blink still fires.
        int max = 0;
        foreach (var unit in GetShipCannons())
        {
            if (unit.unitSlots.Count > max)
            {
                max = unit.unitSlots.Count;
            }
        }
        foreach (var unit in GetShipCannons())
        {
            if (unit.unitSlots.Count == max)
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
            }
        }
        Blink();
    }

    /// <summary>
    /// Repeats the selection in OnBattleStartEndAfter, so the two must be changed together.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        int max = 0;
        foreach (var unit in GetShipCannons())
        {
            if (unit.unitSlots.Count > max)
            {
                max = unit.unitSlots.Count;
            }
        }
        foreach (var unit in GetShipCannons())
        {
            if (unit.unitSlots.Count == max)
            {
                action(unit);
            }
        }
    }
}
public class TS_StartUpCannonPowerUp : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        foreach (var unit in GetShipCannonsByLine(2))
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannonsByLine(2))
        {
            action(unit);
        }
    }
}
/// <summary>
/// At battle start, runs the use-cooldown step on the Buff_Use of every IUse unit that is not an
/// ITwoStepUse. The units are processed in a fixed order.
/// </summary>
public class TS_StartUseCDClear : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        List<Buff_Use> useBuffs = new List<Buff_Use>();
        foreach(var unit in GetShipUnits())
        {
            // Relies on every selected unit carrying a Buff_Use.
            if(unit.skill is IUse)
            {
                if(!(unit.skill is ITwoStepUse))
                {
                Buff_Use buff = unit.GetBuff<Buff_Use>();
                useBuffs.Add(buff);
                }
            }
        }
        // The buffs are grouped by sameTimeOrder, and list keeps each distinct order once so the
        // groups can be visited in ascending order. For example, orders 2, 0 and 2 give list
        // [0,2].
        Dictionary<int, List<Buff_Use>> dictionary = new Dictionary<int, List<Buff_Use>>();
        List<int> list = new List<int>();
        foreach (var buff in useBuffs)
        {
            if (!dictionary.ContainsKey(buff.sameTimeOrder))
            {
                dictionary.Add(buff.sameTimeOrder, new List<Buff_Use>() { buff });
            }
            else
            {
                dictionary[buff.sameTimeOrder].Add(buff);
            }
            if (!list.Contains(buff.sameTimeOrder))
            {
                list.Add(buff.sameTimeOrder);
            }
        }
        list.Sort();
        for(int i=0;i<list.Count;i++)
        {
            // Inside a group, smaller countLimit values go first. List.Sort is not stable, so the
            // order of equal limits is not fixed.
            dictionary[list[i]].Sort((buff, target) =>
            {
                return buff.countLimit.Value.CompareTo(target.countLimit.Value); });
            foreach(var buff in dictionary[list[i]])
            {
                buff.OnUseCD();
                // A buff that has not yet fired is marked as fired once and its num is set to 1.
                if (!buff.once.Value)
                {
                    buff.once.Value = true;
                    buff.num.Value = 1;
                }
            }
        }
        Blink();
    }

    /// <summary>
    /// Uses the same IUse but not ITwoStepUse filter as OnBattleStart.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is IUse)
            {
                if(!(unit.skill is ITwoStepUse))
                {
                action(unit);
                }
            }
        }
    }
}
/// <summary>
/// Each time a same-flag IUse unit is used, the cannons around it receive 1 extra power. count is
/// reset before each battle and at its end.
/// </summary>
public class TS_StartUsesPowerUp : TreasureSkill, IBattleStartPreBefore, IBattleEnd, IUseListener,IRangeEffectUnit,IRangeEffectSelfUnit
{
    public void OnBattleEnd()
    {
        count.Value = 0;
    }

    public void OnBattleStartPreBefore()
    {
        count.Value = 0;
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is IUse)
            {
                action(unit);
            }
        }
    }

    /// <summary>
    /// Reports the cannons around each IUse unit. A cannon next to several such units may be passed
    /// once for each of them.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach(var unit in GetShipUnits())
        {
            if(unit.skill is IUse)
            {
                GetAroundUnitsAction(unit, temp =>
                 {
                     action(temp);
                 }, ShipUnitTag.Cannon);
            }
        }
    }

    public void OnUseListener(ShipUnitController shipUnitController, System.Action action)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        // Only units tagged Cannon among the neighbours are loaded.
        GetAroundUnitsAction(shipUnitController, (ShipUnitController unit) =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, 1));
        }, ShipUnitTag.Cannon);
        Blink();
    }

    public void OnUseListenerPreview(ShipUnitController shipUnitController, System.Action action)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        GetAroundUnitsAction(shipUnitController, (ShipUnitController unit) =>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, 1));
        }, ShipUnitTag.Cannon);
        BlinkPreview();
    }
}
/// <summary>
/// When a same-flag load draws on the leftmost hand energy, and that energy's power is at least the
/// greatest power, every cannon gets args[0] extra power.
/// </summary>
public class TS_StrongLeftHand : TreasureSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        EnergyData leftest = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyData();
        int max = Singleton<PowerManager>.Instance().GetGreatestPower();
        // Both checks must hold: the energy is matched by reference, and max<=leftest.power means
        // the leftmost energy is tied for the greatest. For example, a hand of [4,2,4] qualifies
        // but [3,4] does not.
        if (leftest == powerData.from &&max<=leftest.power)
        {
            foreach (var cannon in GetShipCannons())
            {
                cannon.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            Blink();
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        EnergyDataPreview leftest = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyDataPreview();
        int max = Singleton<PowerManager>.Instance().GetGreatestPowerPreview();
        // The preview maps the loaded energy to its preview object before comparing, and needs the
        // leftmost power to be shown.
        if (leftest.showPower&&leftest == Singleton<PowerManager>.Instance().GetPreviewByEnergyData(powerData.from) && max <= leftest.power)
        {
            foreach (var cannon in GetShipCannons())
            {
                cannon.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            BlinkPreview();
        }
    }
}
/// <summary>
/// At battle end, a ship that is still alive is healed to full through SetHP_Normal. A ship at 0 HP
/// is not healed.
/// </summary>
public class TS_SuckBlood : TreasureSkill,IBattleEnd
{
    public void OnBattleEnd()
    {
        if(shipData.currentHP>0)
        {
            shipData.SetHP_Normal(shipData.maxHP);
            Blink();
        }
    }
}
/// <summary>
/// Adding this item sets the global talent value args[0] to args[1].
/// </summary>
public class TS_TheftTalent : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure==itemTreasure)
        {
            SetTalentGlobalValue(args[0], args[1]);
            var shopPanel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
            if(shopPanel!=null&&shopPanel.gameObject.activeInHierarchy)
            {
                // The steal counter is raised and prices are redrawn only when the item is added
                // while the shop panel is active.
                Define.defineValue.talentSteal++;
                shopPanel.RefreshPrice();
            }
        }
    }
}
/// <summary>
/// Each player turn, every grid line holding three or more cannons gives all of those cannons
/// args[0] extra power.
/// </summary>
public class TS_ThreeCannonLine : TreasureSkill,IPlayerTurn,IRangeEffectSelfUnit
{
    public void OnPlayerTurn()
    {
        // Lines run from 0 to grid height minus 1.
        for(int i=0;i<shipData.grid.height;i++)
        {
            var cannons = GetShipCannonsByLine(i);
            if(cannons.Count>=3)
            {
                foreach(var cannon in cannons)
                {
                    cannon.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
                }
                // Blink fires once for each qualifying line. For example, lines holding 3 and 4
                // cannons load 7 cannons and blink twice.
                Blink();
            }
        }
    }

    /// <summary>
    /// Uses the same three-cannon line test as OnPlayerTurn.
    /// </summary>
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        for (int i = 0; i < shipData.grid.height; i++)
        {
            var cannons = GetShipCannonsByLine(i);
            if (cannons.Count >= 3)
            {
                foreach (var cannon in cannons)
                {
                    action(cannon);
                }
            }
        }
    }
}
/// <summary>
/// Counts player turns and creates a power each time the count reaches args[0], then starts
/// counting again.
/// </summary>
public class TS_ThreeTurnCore : TreasureSkill,IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        count.Value++;
        // For example, with args[0]=3 the count goes 1, 2, 3, and on the third turn a power is
        // created and the count returns to 0.
        if(count.Value==args[0])
        {
            count.Value = 0;
            CreatePower();
            Blink();
        }
    }
}
