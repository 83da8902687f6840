/*
 * Rewards powers loaded in rising steps of one: when a load onto this unit is exactly one more
 * than the previous load, the unit gets extra power equal to the new load. The last loaded value
 * is kept in num, or numPreview for previews. It is shown on a child text named Text and through
 * the loadedPowerDesc argument.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Skill_IncreasePowerUp : ShipUnitSkill, ILoadPower
{
    DynamicValue<string> loadedPowerDesc = new DynamicValue<string>("N/A");
    TextMeshPro text;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Registering loadedPowerDesc in extraArgs exposes the last loaded power as an extra skill
        // argument that starts as N/A.
        extraArgs.Add(loadedPowerDesc);
        text = FindModPartComponentByName<TextMeshPro>("Text");
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // Example: a previous load of 3 and a new load of 4 give 4 - 1 == 3, so extra power 4 is
        // loaded. A load of 1 never qualifies.
        if (powerData.power > 1)
        {
            if (powerData.power - 1 == num.Value)
            {
                shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power), false);
                SkillTextFlow();
            }
        }

        // num is updated on every load onto this unit, whether or not it qualified, so a gap
        // restarts the sequence from the new value.
        num.Value = powerData.power;
        if (text == null)
        {
            return;
        }
        // A zero load blanks the text but leaves loadedPowerDesc at its previous value.
        if (num.Value != 0)
        {
            loadedPowerDesc.Value = num.Value.ToString();
            text.text = loadedPowerDesc.Value;
        }
        else
        {
            text.text = "";
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (powerData.power > 1)
        {
            if (powerData.power - 1 == numPreview.Value)
            {
                shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
            }
        }
        numPreview.Value = powerData.power;
    }
}
