/// <summary>
/// Recreates a power loaded into this unit as a new power with the same value and color, without
/// skill text. The preview does the same through CreatePowerPreview.
/// </summary>
public class Skill_Useless : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power, powerData.powerColor, true, false);
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power, powerData.powerColor);
    }
}
