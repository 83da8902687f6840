/*
 * Mirrors the unit's total added power, read from its powerDataContainer, into num and shows it as
 * the icon count. The icon is hidden while the total is zero. OnPowerAddedChange re-reads the
 * total and, when it changed, raises an add or remove event carrying the difference. While
 * previewing, the preview events are raised instead. PreviewEndOver re-reads the real total so the
 * display returns to the actual state.
 */
using UnityEngine;

public class Buff_PowerAdded : Buff, IPowerAddedChange
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/PowerAdded";

        Check();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/PowerAdded";

        Check();
    }

    public void OnPowerAddedChange(PowerData powerData)
    {
        // A null powerData passes this filter and is treated as a change on this unit.
        if (powerData != null && powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        OnChange(powerData);
    }

    void Check()
    {
        num.Value = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        Refresh();
    }

    void OnChange(PowerData powerData)
    {
        // Captures the old total so the event can carry the change. A move from 2 to 5 raises
        // powerAddedAdd with 3.
        int num_before =num.Value;
        num.Value = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();

        // No change means no event and no refresh.
        if(num_before == num.Value)
        {
            return;
        }

        if (!PreviewManager.Instance().isPreviewing)
        {
            if (num_before < num.Value)
            {
                EventCenter.Instance().EventTrigger(EventName.powerAddedAdd, powerData, num.Value - num_before);
            }
            else if (num_before > num.Value)
            {
                EventCenter.Instance().EventTrigger(EventName.powerAddedRemove, powerData, num_before -  num.Value);

            }
        }
        else
        {
            if (num_before < num.Value)
            {
                EventCenter.Instance().EventTrigger(EventName.powerAddedAddPreview, powerData, num.Value - num_before);
            }
            else if (num_before > num.Value)
            {
                EventCenter.Instance().EventTrigger(EventName.powerAddedRemovePreview, powerData, num_before - num.Value);

            }
        }

        Refresh();
    }



    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_poweradd"));
    }

    void Refresh()
    {
        num.Value = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();

        // Before initialisation completes, the preview count is seeded from the real count.
        if (!inited)
        {
            countPreview.Value = count.Value;
        }

        if (num.Value != 0)
        {
            // The icon is created on the first non-zero total and then reused. A zero total only
            // hides it.
            if (exhibitController == null)
            {
                CreateExhibitController();
            }
            count.Value = num.Value;
            exhibitController.Show();
        }
        else
        {
            if (exhibitController != null)
            {
                exhibitController.Hide();
            }

        }
    }

    /// <summary>
    /// Realigns num and the icon with the real total after a preview ends.
    /// </summary>
    protected override void PreviewEndOver()
    {
        base.PreviewEndOver();

        num.Value = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        Refresh();
    }

}
