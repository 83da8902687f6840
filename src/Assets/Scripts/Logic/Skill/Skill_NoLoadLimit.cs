/// <summary>
/// Every load into this unit, of any type, is followed by loading one more extra power of value 1;
/// preview does the same with preview power.
/// </summary>
public class Skill_NoLoadLimit : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, 1));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, 1));
    }
}
