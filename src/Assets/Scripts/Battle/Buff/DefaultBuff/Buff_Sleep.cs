/*
 * Puts the unit to sleep while count, the remaining sleep, is positive. Setting count sets num to
 * 1, which switches the unit off, shows the inactive particle and raises sleep. num going to 0
 * turns it back on and raises wake. Each clear-load end lowers count by one, and reaching 0
 * removes the buff. Infinite mode skips the 99 cap and the countdown and shows no number. Preview
 * fields repeat the same chain with their own events.
 */
using UnityEngine;

public class Buff_Sleep : Buff,IClearLoadEnd
{
    /// <summary>
    /// Set only by SetSleepInfinite; it is never cleared here.
    /// </summary>
    bool infinite;

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Sleep";

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Sleep";

        CreateExhibitController();
    }

    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_sleep"));
    }

    protected override void InitData()
    {
        base.InitData();

        // Caps finite sleep at 99, so setting 120 stores 99.
        count.setLimitCallback = (val) =>
        {
            if (infinite)
            {
                return val;
            }

            if (val > 99)
            {
                val = 99;
            }

            return val;
        };
        // At count 1, a clear-load end drops it to 0 and Remove runs. Remove sets num to 0, which
        // wakes the unit.
        count.callback += () =>
        {
            if (count.Value > 0 || infinite)
            {
                num.Value = 1;
            }
            else
            {
                Remove();
            }
        };

        num.callback += () =>
        {
            // The shipUnitActive checks keep a repeated num of 1 from raising sleep twice, and a
            // repeated 0 from raising wake twice.
            if (num.Value == 1)
            {
                if (!shipUnitController.shipUnitActive)
                {
                    return;
                }
                shipUnitController.shipUnitActive = false;
                shipUnitController.ActivePartical(FilePath.activeOff);

                EventCenter.Instance().EventTrigger(EventName.sleep, shipUnitController);
            }
            else
            {
                if (shipUnitController.shipUnitActive)
                {
                    return;
                }
                shipUnitController.shipUnitActive = true;
                shipUnitController.DisablePartical(FilePath.activeOff);

                EventCenter.Instance().EventTrigger(EventName.wake, shipUnitController);

            }
        };
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();

        countPreview.setLimitCallback = (val) =>
        {
            if (infinite)
            {
                return val;
            }

            if (val > 99)
            {
                val = 99;
            }

            return val;
        };
        // Preview count drives numPreview and RemovePreview in the same way as the real count.
        countPreview.callback += () =>
        {
            if (countPreview.Value > 0 || infinite)
            {
                numPreview.Value = 1;
            }
            else
            {
                RemovePreview();
            }
        };

        numPreview.callback += () =>
        {
            if (numPreview.Value == 1)
            {
                if (!shipUnitController.shipUnitActive)
                {
                    return;
                }
                shipUnitController.shipUnitActive = false;
                shipUnitController.ActivePartical(FilePath.activeOff);

                EventCenter.Instance().EventTrigger(EventName.sleepPreview, shipUnitController);
            }
            else
            {
                if (shipUnitController.shipUnitActive)
                {
                    return;
                }
                shipUnitController.shipUnitActive = true;
                shipUnitController.DisablePartical(FilePath.activeOff);

                EventCenter.Instance().EventTrigger(EventName.wakePreview, shipUnitController);

            }
        };
    }

    /// <summary>
    /// num is reset before base removal so the wake handler still runs. The preview state is reset
    /// as well.
    /// </summary>
    public override void Remove()
    {
        num.Value = 0;
        numPreview.Value = 0;
        base.Remove();
    }

    public override void RemovePreview()
    {
        numPreview.Value = 0;
        base.RemovePreview();
    }

    /// <summary>
    /// Infinite sleep shows an empty label instead of 99.
    /// </summary>
    protected override void SetNum()
    {
        base.SetNum();
        if (infinite)
        {
            exhibitController.SetText("");
        }
    }

    protected override void SetNumPreview()
    {
        base.SetNumPreview();
        if (infinite)
        {
            exhibitController.SetText("");
        }
    }

    /// <summary>
    /// infinite is set first so the 99 skips the cap and the count callback puts the unit to sleep.
    /// </summary>
    public void SetSleepInfinite()
    {
        infinite = true;
        count.Value = 99;
    }

    /// <summary>
    /// Called when the load is cleared; each call shortens finite sleep by one.
    /// </summary>
    public void OnClearLoadEnd()
    {
        if (!infinite) { count.Value -= 1; }
    }
}
