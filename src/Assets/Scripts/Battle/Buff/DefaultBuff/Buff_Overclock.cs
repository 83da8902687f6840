/*
 * Fires a skill action when a power loaded onto its own unit meets a threshold count, or when the
 * overclockPurple define is on and the power is purple. In two-stage mode it builds a child
 * Buff_Overclock with its own threshold and action, linked through subOverclock. Trigger fires
 * only this level. TriggerByOther and TriggerTwice walk down the chain, and so do removal and
 * limit collection. Before a power is loaded, OnTryLoadPowerAfter gathers every threshold in the
 * chain. If the power meets none of them, it stops the load and asks for confirmation. Each
 * preview method mirrors its real counterpart, using countPreview and actionPreview.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Buff_Overclock : Buff, IPowerLoadedAfterOver, ITryLoadPowerAfter
{
    /// <summary>
    /// Skill handlers assigned in InitOverclockNum from the unit's IOverclock or IOverclockTwo
    /// skill. They are invoked with the power that passed the threshold.
    /// </summary>
    public Action<PowerData> action;
    public Action<PowerData> actionPreview;
    /// <summary>
    /// Power data from the last successful trigger at this level. TriggerTwice and
    /// TriggerTwicePreview re-check and reuse it, so a trigger that stores it must have run first.
    /// </summary>
    public PowerData triggeredPowerData;
    /// <summary>
    /// Child stage, created only by InitOverclockNum(2). While it is null, every chained call stops
    /// at this buff.
    /// </summary>
    public Buff_Overclock subOverclock;
    /// <summary>
    /// When true, powers below every threshold load without the confirmation panel.
    /// </summary>
    public bool hasNoOverclockEffect;

    /// <summary>
    /// Holds the unit while the confirmation panel is open. Further try-load events for that unit
    /// return early until the panel is confirmed or cancelled.
    /// </summary>
    private ShipUnitController noOverClockCheckTemp;
    /// <summary>
    /// True only on a child stage, so it never registers the try-load listener. The parent checks
    /// the child's threshold through GetLimits instead.
    /// </summary>
    bool sub = false;
    bool check;
    /// <summary>
    /// Reused buffer, cleared before each try-load check.
    /// </summary>
    List<int> limits = new List<int> { };

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Overclock";

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Overclock";

        CreateExhibitController();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // Only the top-level buff listens, so one load attempt raises at most one panel.
        if (!sub)
        {
            EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfter, OnTryLoadPowerAfter);
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if (!sub)
        {
            EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfter, OnTryLoadPowerAfter);
        }
    }

    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_overclock"));
    }

    public void InitOverclockNum(int num)
    {
        // 1 selects a single threshold and 2 selects a chained pair. Any other value leaves
        // counts, callbacks and actions untouched.
        switch (num)
        {
            case 1:
                count.Value = GetProperty("OC");
                // Clamps the threshold to at least 1, so setting it to 0 or -2 stores 1.
                count.setLimitCallback = (val) =>
                {
                    int num = (int)count.GetPrivateValue();
                    if (val <= 0)
                    {
                        val = 1;
                    }
                    return val;
                };
                action = (shipUnitController.skill as IOverclock).OnOverclock;
                actionPreview = (shipUnitController.skill as IOverclock).OnOverclockPreview;
                break;
            case 2:
                count.Value = GetProperty("OC1");
                // Passes the change in the parent threshold on to the child before clamping. With
                // a stored value of 3, setting 5 adds 2 to the child's count, so a child at 4
                // becomes 6. This callback is installed after the initial OC1 value is set, so
                // that first assignment does not reach the child.
                count.setLimitCallback = (val) =>
                {
                    int num = (int)count.GetPrivateValue();
                    int sub = val - num;
                    if (subOverclock != null) { subOverclock.count.Value += sub; }
                    if (val <= 0)
                    {
                        val = 1;
                    }
                    return val;
                };
                // Same propagation for the preview threshold, applied to the child's countPreview.
                countPreview.setLimitCallback = (val) =>
                {
                    int num = (int)countPreview.GetPrivateValue();
                    int sub = val - num;
                    if (subOverclock != null) { subOverclock.countPreview.Value += sub; }
                    if (val <= 0)
                    {
                        val = 1;
                    }
                    return val;
                };
                action = (shipUnitController.skill as IOverclockTwo).OnOverclock;
                actionPreview = (shipUnitController.skill as IOverclockTwo).OnOverclockPreview;

                // sub is set before Init, so the child skips listener registration in
                // InitBattleSkill.
                subOverclock = new Buff_Overclock();
                subOverclock.sub = true;
                subOverclock.Init(shipUnitController);
                // Child threshold comes from OC2 and is clamped to at least 1 like the
                // single-stage case.
                subOverclock.count.Value = GetProperty("OC2");
                subOverclock.count.setLimitCallback = (val) =>
                {
                    int num = (int)count.GetPrivateValue();
                    if (val <= 0)
                    {
                        val = 1;
                    }
                    return val;
                };
                // The child runs the skill's second-stage overclock handlers.
                subOverclock.action = (shipUnitController.skill as IOverclockTwo).OnOverclockTwo;
                subOverclock.actionPreview = (shipUnitController.skill as IOverclockTwo).OnOverclockTwoPreview;
                break;
        }
    }

    /// <summary>
    /// Appends this threshold and then the child's, so a two-stage buff yields [OC1 value, OC2
    /// value].
    /// </summary>
    public void GetLimits(ref List<int> result)
    {
        result.Add(count.Value);
        if (subOverclock != null)
        {
            subOverclock.GetLimits(ref result);
        }
    }

    public void GetLimitsPreview(ref List<int> result)
    {
        result.Add(countPreview.Value);
        if (subOverclock != null)
        {
            subOverclock.GetLimitsPreview(ref result);
        }
    }

    /// <summary>
    /// Replays the action with the stored power data if it still meets this level's threshold. It
    /// then asks the child to do the same with the child's own stored data.
    /// </summary>
    public void TriggerTwice()
    {
        // && binds tighter than ||, so this reads as: power reaches the threshold, or (flag is on
        // and the power is purple).
        if (triggeredPowerData.power >= count.Value || Define.defineValue.overclockPurple && triggeredPowerData.powerColor == PowerColor.Purple)
        {
            action(triggeredPowerData);
            EventCenter.Instance().EventTrigger(EventName.overclock, shipUnitController);
            if (subOverclock != null)
            {
                subOverclock.TriggerTwice();
            }
        }
    }

    public void TriggerTwicePreview()
    {
        if (triggeredPowerData.power >= countPreview.Value || Define.defineValue.overclockPurple && triggeredPowerData.powerColor == PowerColor.Purple)
        {
            actionPreview(triggeredPowerData);
            EventCenter.Instance().EventTrigger(EventName.overclockPreview, shipUnitController);
            if (subOverclock != null)
            {
                subOverclock.TriggerTwicePreview();
            }
        }
    }

    /// <summary>
    /// Removing the parent also removes its child stage.
    /// </summary>
    public override void Remove()
    {
        base.Remove();
        if (subOverclock != null)
        {
            subOverclock.Remove();
        }
    }

    public override void RemovePreview()
    {
        base.RemovePreview();
        if (subOverclock != null)
        {
            subOverclock.RemovePreview();
        }
    }

    /// <summary>
    /// The event is shared by all units, so only powers on this buff's unit reach Trigger. Trigger
    /// does not cascade to the child.
    /// </summary>
    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        if (powerData.shipUnitController == shipUnitController)
        {
            Trigger(powerData);
        }
    }

    public void Trigger(PowerData powerData)
    {
        if (powerData.power >= count.Value || Define.defineValue.overclockPurple && powerData.powerColor == PowerColor.Purple)
        {
            triggeredPowerData = powerData;
            action(powerData);
            EventCenter.Instance().EventTrigger(EventName.overclock, shipUnitController);
        }
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (powerData.shipUnitController == shipUnitController)
        {
            TriggerPreview(powerData);
        }
    }

    public void TriggerPreview(PowerData powerData)
    {
        if (powerData.power >= countPreview.Value || Define.defineValue.overclockPurple && powerData.powerColor == PowerColor.Purple)
        {
            triggeredPowerData = powerData;
            actionPreview(powerData);
            EventCenter.Instance().EventTrigger(EventName.overclockPreview, shipUnitController);
        }
    }

    /// <summary>
    /// Cascades with the same power, each level checking its own threshold. With thresholds 3 and
    /// 5, power 4 fires only the parent and power 5 fires both. If the parent fails, the child is
    /// not checked.
    /// </summary>
    public void TriggerByOther(PowerData powerData)
    {
        if (powerData.power >= count.Value || Define.defineValue.overclockPurple && powerData.powerColor == PowerColor.Purple)
        {
            triggeredPowerData = powerData;
            action(powerData);
            EventCenter.Instance().EventTrigger(EventName.overclock, shipUnitController);
            if (subOverclock != null)
            {
                subOverclock.TriggerByOther(powerData);
            }
        }
    }

    public void TriggerByOtherPreview(PowerData powerData)
    {
        if (powerData.power >= countPreview.Value || Define.defineValue.overclockPurple && powerData.powerColor == PowerColor.Purple)
        {
            triggeredPowerData = powerData;
            actionPreview(powerData);
            EventCenter.Instance().EventTrigger(EventName.overclockPreview, shipUnitController);
            if (subOverclock != null)
            {
                subOverclock.TriggerByOtherPreview(powerData);
            }
        }
    }

    /// <summary>
    /// Runs after a load attempt and may cancel it by clearing loadable. The guards run first, and
    /// each returns without changing the attempt.
    /// </summary>
    public void OnTryLoadPowerAfter(EnergyData energyData, ShipUnitController shipUnitController)
    {
        // tryLoadPowerAfter is raised for every unit, so others are ignored.
        if(shipUnitController != this.shipUnitController)
        {
            return;
        }

        if (hasNoOverclockEffect)
        {
            return;
        }

        if (energyData.powerController == null)
        {
            return;
        }
        if (!energyData.energyDataLoadInfo.loadable)
        {
            return;
        }

        // A panel for this unit is already pending.
        if (shipUnitController == noOverClockCheckTemp)
        {
            return;
        }

        // If any stage's threshold is reached the load proceeds unchanged. With limits [3,5],
        // power 4 passes, while power 2 falls through to the confirmation below.
        limits.Clear();
        GetLimits(ref limits);
        check = false;
        foreach (int item in limits)
        {
            if (energyData.power >= item)
            {
                check = true;
                break;
            }
        }

        if (check)
        {
            return;
        }

        // Stops the load and marks the unit as pending before the panel opens.
        energyData.energyDataLoadInfo.loadable = false;
        noOverClockCheckTemp = shipUnitController;
        UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (CheckConfirmPanel panel) =>
        {
            panel.Init(LeanLocalization.GetTranslationText("CheckConfirm/LoadNoEffectNoticeOverclock"), () =>
            {
                // Confirming loads the power directly while the pending marker is still set. Any
                // try-load event raised during that load therefore returns early instead of
                // opening a second panel. The marker is cleared afterwards.
                energyData.powerController.PowerLoad(shipUnitController);
                noOverClockCheckTemp = null;
            }, true, () =>
            {
                // Cancelling only clears the marker, so the power stays unloaded.
                noOverClockCheckTemp = null;
            },false);
        },false);
    }

    /// <summary>
    /// Preview loads never raise the confirmation check.
    /// </summary>
    public void OnTryLoadPowerAfterPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        
    }
}
