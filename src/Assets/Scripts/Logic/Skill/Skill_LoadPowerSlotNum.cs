/// <summary>
/// When power is loaded into this skill's own unit, loads extra power equal to the unit's slot
/// count, so three slots give PowerExtra 3; an empty slot list gives nothing, and preview mirrors
/// this without skill text.
/// </summary>
public class Skill_LoadPowerSlotNum : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        int num = shipUnitController.unitSlots.Count;
        if (num > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, num));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        int num = shipUnitController.unitSlots.Count;
        if (num > 0)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, num));
        }
    }
}
