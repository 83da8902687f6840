/*
 * Defines ship unit skills that respond to game hooks (charging, power loaded, power entering a
 * container, power or energy created, battle start, shield break, per-frame update) by adding
 * power entries or energy to their own unit, to other units, to a charge buff or to the shared
 * power core. Most hooks have a paired Preview method that largely mirrors the real branch but
 * calls LoadPowerPreview or LoadEnergyPreview and skips SkillTextFlow, so the two must be changed
 * together. The IRangeEffect methods hand the units or cells each skill reacts to to a
 * caller-supplied callback. Several skills also swap their unit's sprite on every update to show
 * whether their condition holds. Skill_CenterLinkPower keeps a static list, shared by all its
 * instances and cleared before each battle, so that power it created is not relayed again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 己方任意单位蓄力时自身获得伤害加成
/// </summary>
public class Skill_AllChargePowerUp : ShipUnitSkill, IChargeTriggerListener, IRangeEffectSelfUnit
{
    /// <summary>
    /// 当有单位蓄力时
    /// </summary>
    public void OnChargeTriggerListener(ShipUnitController shipUnitController)
    {
        // The charging unit is not excluded, so this skill's own unit charging also triggers the
        // bonus if it passes IsSameFlag.
        if (IsSameFlag(shipUnitController) == true)
        {
            // `this.` is required because the parameter shadows the inherited field; without it
            // the bonus would go to the charging unit instead of this skill's unit.
            this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            SkillTextFlow();
        }
    }
    public void OnChargeTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController) == true)
        {
            this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        // Highlights every unit from GetShipUnits whose skill implements ICharge or that currently
        // holds a Buff_Charge.
        foreach (var item in GetShipUnits())
        {
            if (item.skill is ICharge || item.GetBuff<Buff_Charge>() != null)
            {
                action.Invoke(item);
            }
        }
    }
}

/// <summary>
/// 每个蓄力都加载一个伤害加成给自身(蓄力完就消失)
/// </summary>
public class Skill_AroundCreatePowerSelfAdded : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit
{
    /// <summary>
    /// 当伤害被加载时
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController) == false)
        {
            return;
        }
        // Each qualifying load by a unit passing IsAround adds one args[0] entry here, so two
        // neighbours loading once each give 2 × args[0].
        if (IsAround(shipUnitController, powerData.shipUnitController))
        {
            var newPD=new PowerData(PowerDataType.PowerAdded, args[0]);
            shipUnitController.LoadPower(newPD, false);
            // The new entry is also recorded in the unit's powerDataContainer.clearDatas;
            // Skill_CenterLinkPower checks that list to choose the second LoadPower argument when
            // it relays extra power.
            shipUnitController.powerDataContainer.clearDatas.Add(newPD);
            SkillTextFlow();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController) == false)
        {
            return;
        }
        if (IsAround(shipUnitController, powerData.shipUnitController))
        {
            // The preview loads the same amount but does not record anything in clearDatas.
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction((ShipUnitController unit) => 
        {
            action.Invoke(unit);
        }, ShipUnitTag.NoLimit);      
    }
}

/// <summary>
/// 旁边是空就自己获得蓄力
/// </summary>
public class Skill_AroundEmptyAddPower : ShipUnitSkill, IPowerLoaded,IUpdater, IRangeEffectSelfCell
{
    /// <summary>
    /// Swapped by OnUpdater: normalSprite when no neighbouring cell is empty, activeSprite when at
    /// least one is.
    /// </summary>
    private Sprite normalSprite;
    private Sprite activeSprite;
    /// <summary>
    /// Scratch flag used by OnPowerLoaded and OnUpdater; each resets it to false before scanning,
    /// so its value between calls carries no meaning, and the preview uses its own local instead.
    /// </summary>
    private bool loadCheck;

    /// <summary>
    /// 初始化时
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_lonely_crystal");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_lonely_crystal_active");
    }

    /// <summary>
    /// 当伤害被加载时
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        // Reacts only to power loaded onto its own unit, never to loads on other units.
        if (shipUnitController != powerData.shipUnitController)
        {
            return;
        }
        loadCheck = false;

        // One empty neighbouring cell is enough: the scan sets loadCheck but never clears it, so
        // three empty cells still give a single args[0] extra entry.
        GetAroundCellsAction((ShipCell shipCell) =>
        {
            if (shipCell.shipUnitController == null)
            {
                loadCheck = true;
            }
        });

        if (loadCheck)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            SkillTextFlow();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
        {
            return;
        }
        bool loadCheck = false;
        GetAroundCellsAction((ShipCell shipCell) =>
        {
            // The preview also counts a cell as empty when its unit is listed in
            // shipController.shipUnitControllersRemove, while OnPowerLoaded checks only for null
            // and would see that cell as occupied.
            if(shipCell.shipUnitController == null || shipController.shipUnitControllersRemove.Contains(shipCell.shipUnitController)==true)
            {
                loadCheck = true;
            }
        });

        if (loadCheck)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
    public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
    {
        // Highlights only neighbouring cells with no unit, the same test the real handler uses.
        GetAroundCellsAction((ShipCell cell) =>
        {
            if (cell.shipUnitController == null)
            {
                action.Invoke(cell);
            }
        });
    }

    /// <summary>
    /// 更新时
    /// </summary>
    public void OnUpdater()
    {
        // Runs the same empty-neighbour scan as OnPowerLoaded, so the active sprite shows that a
        // load at this moment would add the bonus.
        loadCheck = false;

        GetAroundCellsAction((ShipCell shipCell) =>
        {
            if (shipCell.shipUnitController == null)
            {
                loadCheck = true;
            }
        });

        if (loadCheck)
        {
            ChangeSprite(activeSprite);
        }
        else
        {
            ChangeSprite(normalSprite);
        }
    }
}

/// <summary>
/// 每场战斗开始时，加载1个核心蓄力
/// </summary>
public class Skill_BattleStartAddCoreOne : ShipUnitSkill, IBattleStart
{
    /// <summary>
    /// 当战斗开始时
    /// </summary>
    public void OnBattleStart()
    {
        // Adds a weight of 1 to the PowerManager singleton's powerCore; this hook has no preview
        // counterpart.
        Singleton<PowerManager>.Instance().powerCore.AddWeight(1);
        SkillTextFlow();
    }
}

/// <summary>
/// 破盾时
/// </summary>
public class Skill_BreakPowerUp : ShipUnitSkill, IBreak
{
    /// <summary>
    /// 当破盾时
    /// </summary>
    public void OnBreak()
    {
        // The current added-power total is loaded again as one more added entry, e.g. a total of 3
        // loads another entry of 3; zero or negative totals are skipped, so no entry and no skill
        // text appear.
        int load = shipUnitController.GetUnitPowerAddedTotal();
        if (load > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, load), false);
            SkillTextFlow();
        }
    }
    public void OnBreakPreview()
    {
        int load = shipUnitController.GetUnitPowerAddedTotal();
        if (load > 0)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, load));
        }
    }
}

/// <summary>
/// 中心增伤
/// </summary>
public class Skill_CenterAdded : ShipUnitSkill, IPowerLoaded,IUpdater, IRangeEffectSelfCell, IRangeEffectErrorUnit
{
    /// <summary>
    /// Swapped by OnUpdater according to whether IsCenter holds for this unit.
    /// </summary>
    private Sprite activeSprite;
    private Sprite normalSprite;

    /// <summary>
    /// 初始化时
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_center_poweradd");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_center_poweradd_active");
    }

    /// <summary>
    /// 当伤害被加载时
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        // Only loads onto this unit count, and only while IsCenter holds; each qualifying load
        // adds a fixed added entry of 1, not args[0].
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (IsCenter(shipUnitController) == false)
        {
            return;
        }
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, 1), false);
        SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (IsCenter(shipUnitController) == false)
        {
            return;
        }
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
    }
    public void OnRangeEffectErrorUnit(System.Action<ShipUnitController> action)
    {
        // The unit is passed to the error callback exactly when OnPowerLoaded would return early
        // for being off-centre.
        if (IsCenter(shipUnitController) == false)
        {
            action.Invoke(shipUnitController);
        }
    }
    public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
    {
        // Highlights every cell returned by GetShipCenterCell, whatever cell this unit currently
        // stands on.
        foreach (var item in GetShipCenterCell())
        {
            action.Invoke(item);
        }
    }

    /// <summary>
    /// 更新时
    /// </summary>
    public void OnUpdater()
    {
        // Recomputed every update, so the sprite follows the unit as soon as IsCenter changes.
        if (IsCenter(shipUnitController) == false)
        {
            ChangeSprite(normalSprite);
        }
        else
        {
            ChangeSprite(activeSprite);
        }
    }
}

/// <summary>
/// 翻倍力量
/// </summary>
public class Skill_CenterDouble : ShipUnitSkill, IPowerLoaded, IUpdater, IRangeEffectSelfCell, IRangeEffectErrorUnit
{
    private Sprite activeSprite;
    private Sprite normalSprite;

    /// <summary>
    /// 初始化时
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_solar");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_solar_active");
    }

    /// <summary>
    /// 当伤害被加载时
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (IsCenter(shipUnitController) == false)
        {
            return;
        }
        // The incoming entry's power is repeated as a PowerExtra entry, e.g. a load of 4 adds an
        // extra 4, doubling that load while the unit is centred.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power), false);
        SkillTextFlow();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (IsCenter(shipUnitController) == false)
        {
            return;
        }
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
    }
    public void OnRangeEffectErrorUnit(System.Action<ShipUnitController> action)
    {
        // Same rule as Skill_CenterAdded: the unit is reported as an error exactly when it is not
        // centred.
        if (IsCenter(shipUnitController) == false)
        {
            action.Invoke(shipUnitController);
        }
    }
    public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
    {
        foreach (var item in GetShipCenterCell())
        {
            action.Invoke(item);
        }
    }

    /// <summary>
    /// 更新时
    /// </summary>
    public void OnUpdater()
    {
        // The sprite tracks IsCenter every update, matching when OnPowerLoaded would double.
        if (IsCenter(shipUnitController) == false)
        {
            ChangeSprite(normalSprite);
        }
        else
        {
            ChangeSprite(activeSprite);
        }
    }
}

/// <summary>
/// 蓄力共通
/// </summary>
public class Skill_CenterLinkPower : ShipUnitSkill, IPowerToContainer, IBattleStartPreBefore, IUpdater, IRangeEffectSelfUnit
{
    /// <summary>
    /// Static, so every instance shares it; it holds each PowerExtra entry this skill has created
    /// on the real and preview paths, and incoming entries found here are not relayed again.
    /// Preview entries stay in it until OnBattleStartPreBefore clears it.
    /// </summary>
    private static List<PowerData> self = new List<PowerData>();
    /// <summary>
    /// Pool of arc effects parented to this unit; SetEffect reuses them by toggling their
    /// GameObjects and never removes them.
    /// </summary>
    private List<UnityEngine.VFX.VisualEffect> effects=new List<UnityEngine.VFX.VisualEffect>();
    /// <summary>
    /// Centre units the arcs currently point at; OnUpdater keeps it in line with GetShipCenterUnit.
    /// </summary>
    private List<ShipUnitController> targets = new List<ShipUnitController>();
    private List<ShipUnitController> targetsRemove = new List<ShipUnitController>();
    /// <summary>
    /// Last seen world position of this unit; a change forces SetEffect to re-aim the arcs.
    /// </summary>
    private Vector3 oriPos;

    /// <summary>
    /// 当战斗开始前最先执行
    /// </summary>
    public void OnBattleStartPreBefore()
    {
        self.Clear();
    }
    private void SetEffect(List<ShipUnitController> targets)
    {
        // All pooled arcs are hidden first and one is reactivated per target, so arcs for targets
        // that have gone stay hidden.
        foreach (var item in effects)
        {
            item.gameObject.SetActive(false);
        }
        for (int i = 0; i < targets.Count; i++)
        {
            UnityEngine.VFX.VisualEffect effect = null;
            foreach (var item in effects)
            {
                if (item.gameObject.activeSelf == false)
                {
                    item.gameObject.gameObject.SetActive(true);
                    effect = item;
                    break;
                }

            }
            if (effect == null)
            {
                // A new arc is loaded only when every pooled arc is already active, then parented
                // to this unit at local origin with unit scale and pooled; e.g. 2 pooled arcs and
                // 3 targets load one more.
                effect = Singleton < ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit + "ElectricArcSprite").GetComponent<UnityEngine.VFX.VisualEffect>();
                effects.Add(effect);
                effect.transform.SetParent(this.shipUnitController.transform);
                effect.transform.localScale = Vector3.one;
                effect.transform.localPosition = Vector3.zero;
            }
            // The effect's child at index 1 is moved to the target's world position while the root
            // stays at this unit.
            effect.transform.GetChild(1).transform.position = targets[i].transform.position;
        }
    }

    /// <summary>
    /// 当伤害进入容器的某一个时
    /// </summary>
    public void OnPowerToContainer(PowerData powerData)
    {
        // Relays only PowerExtra entries entering the container of another unit that passes
        // IsSameFlag and IsCenter; entries on this unit itself are skipped.
        if (IsSameFlag(powerData.shipUnitController) == false)
        {
            return;
        }
        if (IsCenter(powerData.shipUnitController) == false)
        {
            return;
        }
        if (powerData.shipUnitController == shipUnitController)
        {
            return;
        }
        if (powerData.powerDataType != PowerDataType.PowerExtra)
        {
            return;
        }

        // Skips copies this skill created, so two centred units with this skill do not relay each
        // other's copies back and forth.
        if (self.Contains(powerData) == true)
        {
            return;
        }

        int load = 0;
        // With powerExtraFunc set, the amount is computed now from the entry and the copy is
        // loaded even if it is 0 or negative; the second LoadPower argument is false when the
        // source entry is in its unit's clearDatas and true otherwise.
        if (powerData.powerExtraFunc != null)
        {
            load = powerData.powerExtraFunc.Invoke(powerData);
            PowerData newPD= new PowerData(PowerDataType.PowerExtra, load);
            self.Add(newPD);
            if (powerData.shipUnitController.powerDataContainer.clearDatas.Contains(powerData) == true)
            {
                shipUnitController.LoadPower(newPD, false);
            }
            else
            {
                shipUnitController.LoadPower(newPD, true);
            }

            // Skill text appears only for a positive computed amount.
            if (load > 0)
            {
                SkillTextFlow();
            }
        }
        else
        {
            // Without a function, the fixed powerExtra is used and nothing is created or loaded
            // unless it is positive; this branch passes false to LoadPower.
            load = powerData.powerExtra;
            if (load > 0)
            {
                PowerData newPD= new PowerData(PowerDataType.PowerExtra, load);
                self.Add(newPD);
                shipUnitController.LoadPower(newPD, false);
                SkillTextFlow();
            }
        }
        
    }
    public void OnPowerToContainerPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController) == false)
        {
            return;
        }
        if (IsCenter(powerData.shipUnitController) == false)
        {
            return;
        }
        if (powerData.shipUnitController == shipUnitController)
        {
            return;
        }
        if (powerData.powerDataType != PowerDataType.PowerExtra)
        {
            return;
        }
        if (self.Contains(powerData) == true)
        {
            return;
        }

        // The preview also ignores sources listed in shipUnitControllersRemove, a check
        // OnPowerToContainer does not make.
        if (shipController.shipUnitControllersRemove.Contains(powerData.shipUnitController) == true)
        {
            return;
        }

        // In the preview the load > 0 test covers both branches, so a function result of 0
        // previews nothing.
        int load = 0;
        if (powerData.powerExtraFunc != null)
        {
            load = powerData.powerExtraFunc.Invoke(powerData);
        }
        else
        {
            load=powerData.powerExtra;
        }
        if (load>0)
        {
            PowerData newPD= new PowerData(PowerDataType.PowerExtra, load);
            self.Add(newPD);
            shipUnitController.LoadPowerPreview(newPD);
        }
    }

    /// <summary>
    /// 更新时
    /// </summary>
    public void OnUpdater()
    {
        // Redraw flag, set when a target leaves the centre, a new centre unit appears, or this
        // unit has moved.
        bool load = false;

        // Removals are collected and applied after the loop because removing from targets while
        // enumerating it would throw.
        targetsRemove.Clear();
        foreach (var item in targets)
        {
            if (IsCenter(item) == false)
            {
                targetsRemove.Add(item);
                load = true;
            }
        }
        foreach (var item in targetsRemove)
        {
            targets.Remove(item);
        }
        foreach (var item in GetShipCenterUnit())
        {
            if (targets.Contains(item) == false)
            {
                targets.Add(item);
                load = true;
            }
        }

        // oriPos starts at Vector3.zero, so the first update redraws unless the unit sits exactly
        // at the world origin.
        if(shipUnitController.transform.position!=oriPos)
        {
            oriPos = shipUnitController.transform.position;
            load = true;
        }

        if (load)
        {
            SetEffect(targets);
        }
    }
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        // Highlights centre units other than this one that carry ShipUnitTag.Cannon.
        foreach (var item in GetShipCenterUnit())
        {
            if (item != shipUnitController && item.shipUnitTag == ShipUnitTag.Cannon)
            {
                action.Invoke(item);
            }
        }
    }
}

/// <summary>
/// 封装
/// </summary>
public class Skill_ChargeLink : ShipUnitSkill, ICharge, IPowerLoaded, IRangeEffectSelfUnit
{
    /// <summary>
    /// 当炮蓄力时
    /// </summary>
    public void OnCharge()
    {
        // On its own charge the unit gets a PowerExtra entry of args[0].
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        SkillTextFlow();
    }
    public void OnChargePreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    /// <summary>
    /// 当伤害被加载时
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController) == false)
        {
            return;
        }
        if (IsCenter(powerData.shipUnitController) == false)
        {
            return;
        }

        // Every load onto a centre unit passing IsSameFlag adds that entry's power to the count of
        // the Buff_Charge returned by this skill's GetBuff, e.g. loads of 2 and 3 raise it by 5;
        // without the buff nothing is stored.
        var buff = this.GetBuff<Buff_Charge>();
        if (buff != null)
        {
            buff.count.Value += powerData.power;
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController) == false)
        {
            return;
        }
        if (IsCenter(powerData.shipUnitController) == false)
        {
            return;
        }

        var buff = this.GetBuff<Buff_Charge>();
        if (buff != null)
        {
            // The preview adds to countPreview, leaving the real count untouched.
            buff.countPreview.Value += powerData.power;
        }
    }
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCenterUnit())
        {
            // Highlights centre units that have at least one entry in unitSlots.
            if (item.unitSlots.Count > 0)
            {
                action.Invoke(item);
            }
        }
    }
}

/// <summary>
/// 把攻击力增加的量作为蓄力伤害
/// </summary>
public class Skill_ChargePowerNowPowerAdded : ShipUnitSkill, ICharge
{
    /// <summary>
    /// 当炮蓄力时
    /// </summary>
    public void OnCharge()
    {
        // The container's current added-power total is loaded again as a PowerExtra entry, e.g. an
        // added total of 4 gives an extra 4; totals of 0 or below load nothing.
        var load = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        if (load > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, load), false);
            SkillTextFlow();
        }
    }
    public void OnChargePreview()
    {
        var load = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        if (load > 0)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, load));
        }
    }
}

/// <summary>
/// 补偿控制器
/// </summary>
public class Skill_Collector : ShipUnitSkill, IBattleStart, IRangeEffectUnit
{
    /// <summary>
    /// 当战斗开始时
    /// </summary>
    public void OnBattleStart()
    {
        // Every cannon from GetShipCannons whose unitData.id equals this unit's gets an added
        // entry of args[0]; the skill text shows even when no cannon matched.
        foreach (var item in GetShipCannons())
        {
            if (item.unitData.id == shipUnitController.unitData.id)
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            }
        }
        SkillTextFlow();
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // Highlights exactly the cannons that OnBattleStart loads.
        foreach (var item in GetShipCannons())
        {
            if (item.unitData.id == shipUnitController.unitData.id)
            {
                action.Invoke(item);
            }
        }
    }
}

/// <summary>
/// 复制高于自己的蓄力
/// </summary>
public class Skill_CopyHigherCannonLoad : ShipUnitSkill, IPowerLoaded
{
    /// <summary>
    /// 当伤害被加载时
    /// </summary>
    public void OnPowerLoaded(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController) == false)
        {
            return;
        }
        // args[0] is a minimum: with args[0] = 3, a load of power 3 passes and a load of 2 does
        // not.
        if (powerData.power < args[0])
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        // Cannons sharing this unit's id are ignored, which also excludes loads onto this unit
        // itself.
        if (powerData.shipUnitController.unitData.id == shipUnitController.unitData.id)
        {
            return;
        }
        // The copy is loaded as energy carrying the source entry's from.powerColor, not as a power
        // entry; skill text follows only when LoadEnergy returns true.
        if (shipUnitController.LoadEnergy(new EnergyData(powerData.power, powerData.from.powerColor), null))
        {
            SkillTextFlow();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController) == false)
        {
            return;
        }
        if (powerData.power < args[0])
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (powerData.shipUnitController.unitData.id == shipUnitController.unitData.id)
        {
            return;
        }
        shipUnitController.LoadEnergyPreview(new EnergyData(powerData.power, powerData.from.powerColor), null);
    }
}

/// <summary>
/// 复制并将其加载到自身
/// </summary>
public class Skill_CopyPowerAndLoadSelf : ShipUnitSkill, ICreatedPower
{
    /// <summary>
    /// 创建蓄力后
    /// </summary>
    public void OnCreatedPower(EnergyData energyData)
    {
        // Copies the created energy's power and colour into this unit only during
        // TurnStatus.PlayerTurn; in any other turn status it does nothing.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            if (shipUnitController.LoadEnergy(new EnergyData(energyData.power, energyData.powerColor), null))
            {
                SkillTextFlow();
            }
        }
    }
    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        // When either power or colour is hidden in the preview data, nothing is previewed.
        if (energyDataPreview.showPower == false || energyDataPreview.showPowerColor == false)
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            shipUnitController.LoadEnergyPreview(new EnergyData(energyDataPreview.power, energyDataPreview.powerColor), null);
        }
    }
}

/// <summary>
/// 造成1点蓄力就给自己额外伤害
/// </summary>
public class Skill_CreateOnePowerExtra : ShipUnitSkill, ICreatedPower
{
    /// <summary>
    /// 创建蓄力后
    /// </summary>
    public void OnCreatedPower(EnergyData energyData)
    {
        // Only energy of exactly power 1 qualifies, so power 2 adds nothing; the amount loaded is
        // args[0], not the created power.
        if (energyData.power == 1) 
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            SkillTextFlow();
        }
    }
    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        // A hidden power value gives no preview.
        if (energyDataPreview.showPower == false)
        {
            return;
        }
        if (energyDataPreview.power == 1)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
}

/// <summary>
/// 创建蓄力就给自身额外加载X蓄力
/// </summary>
public class Skill_CreatePowerSelfPower : ShipUnitSkill, ICreatedPowerByUnit, IRangeEffectSelfUnit
{
    /// <summary>
    /// 当单位创建蓄力时
    /// </summary>
    public void OnCreatedPowerByUnit(EnergyData energyData, ShipUnitController shipUnitController)
    {
        // The parameter shadows the inherited field, so shipUnitController here is the creating
        // unit and this.shipUnitController is this skill's own unit.
        if (IsSameFlag(shipUnitController) == false)
        {
            return;
        }
        // At lv 1 only creations by units passing IsAround relative to this unit count; at any
        // other level every creation that passes IsSameFlag adds args[0].
        if (this.shipUnitController.unitData.lv == 1)
        {
            if (IsAround(shipUnitController, this.shipUnitController))
            {
                this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
                SkillTextFlow();
            }
        }
        else
        {
            this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            SkillTextFlow();
        }
    }
    public void OnCreatedPowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController) == false)
        {
            return;
        }
        if (this.shipUnitController.unitData.lv == 1)
        {
            if (IsAround(shipUnitController, this.shipUnitController))
            {
                this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
        else
        {
            this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        // The highlighted range follows the same level split: neighbours at lv 1, all units from
        // GetShipUnits otherwise.
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction((ShipUnitController unit) =>
            {
                action.Invoke(unit);
            }, ShipUnitTag.NoLimit);
        }
        else
        {
            foreach (var item in GetShipUnits())
            {
                action.Invoke(item);
            }
        }

    }
}
