/*
 * Doubles extra power that reaches this ship unit's power container: for each extra-power data of
 * its own unit, the skill loads a second extra-power data of the same amount. The self list holds
 * every copy it creates, in both the live and the preview path, so a copy that arrives later is
 * skipped instead of doubled again. The list is emptied only when the controller is initialised.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_ExtraPowerDouble : ShipUnitSkill, IPowerToContainer
{
    List<PowerData> self = new List<PowerData>();

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        self.Clear();
    }

    public void OnPowerToContainer(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (self.Contains(powerData))
        {
            return;
        }

        if (powerData.powerDataType != PowerDataType.PowerExtra)
        {
            return;
        }
        int num = 0;
        if (powerData.powerExtraFunc != null)
        {
            // The amount comes from powerExtraFunc when it is set; the copy is loaded even when
            // the function returns 0, but the skill text shows only for a positive amount.
            num = powerData.powerExtraFunc(powerData);

            var newPowerData = new PowerData(PowerDataType.PowerExtra, num);
            self.Add(newPowerData);
            // A copy of data found in the container's clearDatas is loaded with false; other
            // copies use LoadPower's default argument.
            if (shipUnitController.powerDataContainer.clearDatas.Contains(powerData))
            {
                shipUnitController.LoadPower(newPowerData, false);
            }
            else
            {
                shipUnitController.LoadPower(newPowerData);
            }
            if (num > 0)
            {
                SkillTextFlow();
            }

        }
        else
        {
            // Without a function, the stored powerExtra is used and an amount of zero or less
            // makes no copy; for example, powerExtra 3 loads a second PowerExtra of 3.
            num = powerData.powerExtra;
            if (num > 0)
            {
                var newPowerData = new PowerData(PowerDataType.PowerExtra, num);
                self.Add(newPowerData);
                shipUnitController.LoadPower(newPowerData, false);
                SkillTextFlow();
            }
        }

    }

    public void OnPowerToContainerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (self.Contains(powerData))
        {
            return;
        }

        if (powerData.powerDataType != PowerDataType.PowerExtra)
        {
            return;
        }

        int num = 0;
        if (powerData.powerExtraFunc != null)
        {
            num = powerData.powerExtraFunc(powerData);

        }
        else
        {
            num = powerData.powerExtra;
        }

        if (num > 0)
        {
            var newPowerData = new PowerData(PowerDataType.PowerExtra, num);
            self.Add(newPowerData);
            shipUnitController.LoadPowerPreview(newPowerData);
        }
    }
}
