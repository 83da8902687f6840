/// <summary>
/// 颜色进阶
/// </summary>
public class Skill_ColorChange : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // Only loads into this unit itself count. Each one produces a new power of the same
        // amount, in the color that GetUpperPowerColor returns for the loaded color.
        PowerColor newColor = PowerColorCore.GetUpperPowerColor(powerData.powerColor);
        CreatePower(powerData.power, newColor);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // The preview mirrors this with CreatePowerPreview.
        PowerColor newColor = PowerColorCore.GetUpperPowerColor(powerData.powerColor);
        CreatePowerPreview(powerData.power, newColor);
    }
}
