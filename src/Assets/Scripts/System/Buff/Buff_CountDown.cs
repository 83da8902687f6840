/*
 * Counts down turns from the CD property and fires the unit's countdown skill whenever the counter
 * reaches zero, then restarts from the limit. Each turn tick decrements the counter. The counter's
 * change callback does the zero check and raises the countDown event.
 */
using System;
using UnityEngine;

public class Buff_CountDown : Buff, ITurnCount
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/CountDown";

        this.CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/CountDown";

        this.CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        this.CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_clock"));
    }

    protected override void InitData()
    {
        base.InitData();

        this.count.callback += () =>
        {
            // With CD 3 the counter goes 3, 2, 1, 0; at 0 OnCountDown runs, countDownTrigger is
            // raised with that action, and the count is reset to 3.
            if (this.count.Value <= 0)
            {
                Action action = (this.shipUnitController.skill as ICountDown).OnCountDown;
                action.Invoke();

                EventCenter.Instance().EventTrigger<ShipUnitController, Action>(EventName.countDownTrigger, this.shipUnitController, action);

                this.count.SetValue(this.countLimit.Value);

            }
            // Raised on each callback run after any reset, so in the example above listeners see 3
            // rather than 0.
            EventCenter.Instance().EventTrigger<ShipUnitController, DynamicValue<int>>(EventName.countDown, this.shipUnitController, this.count);
        };

        this.count.Value = this.GetProperty("CD");
        this.countLimit.Value = this.GetProperty("CD");
    }

    /// <summary>
    /// 倒数计数
    /// </summary>
    public void OnTurnCount()
    {
        this.count.Value--;
    }

}
