/// <summary>
/// When white power is loaded into this skill's own unit, loads args[0] extra power and shows the
/// skill text; loads into other units are ignored, and preview does the same through
/// LoadPowerPreview without text.
/// </summary>
public class Skill_LoadWhiteExtra : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if (powerData.powerColor == PowerColor.White)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if (powerData.powerColor == PowerColor.White)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
}
