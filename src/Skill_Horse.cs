using TMPro;
using UnityEngine;

/// <summary>
/// Shows on its "Text" label the power of the last load into this unit, and blanks the label at
/// init and when turn calculation ends.
/// </summary>
public class Skill_Horse : ShipUnitSkill, IPowerLoaded, ITurnCaculateEnd
{
    TextMeshPro text;
    public void OnTurnCaculateEnd()
    {
        if (text != null)
        {
            text.text = "";
        }
    }

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        text = this.FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
        {
            text.text = "";
        }
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        // Loads aimed at other units are ignored.
        if (powerData.shipUnitController != shipUnitController) return;
        if (text != null)
        {
            text.text = powerData.power.ToString();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {

    }
}
