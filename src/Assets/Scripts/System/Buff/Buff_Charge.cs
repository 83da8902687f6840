/*
 * Accumulates power loaded into a unit and fires that unit's charge skill each time the total
 * reaches a limit read from the CH property. Live and preview paths run the same logic on separate
 * counters (count/countLimit and countPreview/countLimitPreview), so preview work leaves the live
 * counters alone. Power arrives through the after-load handlers, is offered to charge listeners
 * for adjustment, and is then added to the counter, whose change callback runs the threshold
 * check.
 */
using System;
using UnityEngine;

public class Buff_Charge : Buff, IPowerLoadedAfterOver
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/Charge";

        this.CreateExhibitController();

        this.SetNum();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Charge";

        this.CreateExhibitController();

        this.SetNumPreview();
    }

    public override void CreateExhibitController()
    {
        this.CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_charge"));
    }

    /// <summary>
    /// The badge shows the charges still needed, not the stored count: with limit 3 and count 1 it
    /// displays 2.
    /// </summary>
    protected override void SetNum()
    {
        if (this.exhibitController != null)
        {
            this.exhibitController.SetNum(this.countLimit.Value - this.count.Value);
        }
    }

    protected override void SetNumPreview()
    {
        if (this.exhibitController != null)
        {
            this.exhibitController.SetNumPreview(this.countLimitPreview.Value - this.countPreview.Value);
        }
    }

    protected override void InitData()
    {
        base.InitData();

        this.count.Value = 0;
        // Registered before the CH value is assigned, this maps any limit of zero or below to 1,
        // so a zero or negative CH gives a limit of 1 rather than one that every count would meet.
        this.countLimit.setLimitCallback = (val) =>
        {
            return val <= 0 ? 1 : val;
        };
        this.countLimit.Value = this.GetProperty("CH");

        // Subscribing to the counter's callback ties the threshold check to changes of the count
        // rather than to the load handlers themselves.
        this.count.callback += this.ChargeHandler;
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();

        this.countPreview.Value = 0;
        this.countLimitPreview.setLimitCallback = (val) =>
        {
            return val <= 0 ? 1 : val;
        };
        this.countLimitPreview.Value = this.GetProperty("CH");

        this.countPreview.callback += this.ChargeHandlerPreview;
    }

    private void ChargeHandler()
    {
        if (this.count.Value >= this.countLimit.Value)
        {
            // The unit's skill is cast to ICharge; the charge action and the chargeTrigger event
            // both fire before the counter is reduced.
            Action action = (this.shipUnitController.skill as ICharge).OnCharge;
            // With chargeNoWast set, power above the limit is kept: limit 3 and count 7 fires
            // once, leaves 4, recurses, fires again and ends at 1. Otherwise one charge fires and
            // any surplus is dropped, so count 7 ends at 0.
            if (Define.defineValue.chargeNoWast)
            {
                int remainCount = this.count.Value - this.countLimit.Value;
                if (remainCount >= this.countLimit.Value)
                {
                    action.Invoke();

                    EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.chargeTrigger, this.shipUnitController);

                    this.count.Value = remainCount;
                    this.ChargeHandler();
                }
                else
                {
                    action.Invoke();

                    EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.chargeTrigger, this.shipUnitController);

                    this.count.Value = remainCount;
                }
            }
            else
            {
                action.Invoke();

                EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.chargeTrigger, this.shipUnitController);

                this.count.Value = 0;
            }
        }
    }

    /// <summary>
    /// Mirrors ChargeHandler on the preview counters, calling OnChargePreview and raising
    /// chargeTriggerPreview instead.
    /// </summary>
    private void ChargeHandlerPreview()
    {
        if (this.countPreview.Value >= this.countLimitPreview.Value)
        {
            Action action = (this.shipUnitController.skill as ICharge).OnChargePreview;
            if (Define.defineValue.chargeNoWast)
            {
                int remainCount = this.countPreview.Value - this.countLimitPreview.Value;
                if (remainCount >= this.countLimitPreview.Value)
                {
                    action.Invoke();

                    EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.chargeTriggerPreview, this.shipUnitController);

                    this.countPreview.Value = remainCount;
                    this.ChargeHandlerPreview();
                }
                else
                {
                    action.Invoke();

                    EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.chargeTriggerPreview, this.shipUnitController);

                    this.countPreview.Value = remainCount;
                }
            }
            else
            {
                action.Invoke();

                EventCenter.Instance().EventTrigger<ShipUnitController>(EventName.chargeTriggerPreview, this.shipUnitController);

                this.countPreview.Value = 0;
            }
        }
    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        if (powerData.shipUnitController == this.shipUnitController)
        {
            // The power amount is wrapped in a DynamicValue and passed with the charge event so
            // handlers can change how much is added; only the value left after the event reaches
            // the counter.
            DynamicValue<int> countPlus = new DynamicValue<int>(powerData.power);
            EventCenter.Instance().EventTrigger<ShipUnitController, PowerData, DynamicValue<int>>(EventName.charge, this.shipUnitController, powerData, countPlus);

            this.count.Value += countPlus.Value;
        }
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (powerData.shipUnitController == this.shipUnitController)
        {
            DynamicValue<int> countPlus = new DynamicValue<int>(powerData.power);
            EventCenter.Instance().EventTrigger<ShipUnitController, PowerData, DynamicValue<int>>(EventName.chargePreview, this.shipUnitController, powerData, countPlus);

            this.countPreview.Value += countPlus.Value;
        }
    }
}
