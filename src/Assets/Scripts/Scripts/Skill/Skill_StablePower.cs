/// <summary>
/// Reacts to loads by units for which IsSameFlag is false. Each such load creates a power one lower
/// in the same color. After the load, if the loading unit also passes IsAound, this unit's battle
/// HP is set to 2. The preview passes use CreatePowerPreview and previewData instead.
/// </summary>
public class Skill_StablePower : ShipUnitSkill, ILoadPower, ILoadPowerAfter
{
    public void OnLoadPower(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        CreatePower(powerData.power - 1, powerData.powerColor, true, false);
        SkillTextFlow();
    }

    public void OnLoadPowerPreview(PowerData powerData)
	{
		if (IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		CreatePowerPreview(powerData.power - 1, powerData.powerColor);
	}


    public void OnLoadPowerAfter(PowerData powerData)
	{
		if (IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (!IsAound(powerData.shipUnitController))
		{
			return;
		}
		// SetHp takes a fixed 2 here, not a value from args.
		this.shipUnitController.unitData.battleData.SetHp(2);
		SkillTextFlow();
    }

    public void OnLoadPowerAfterPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsAound(powerData.shipUnitController))
        {
            return;
        }
        this.shipUnitController.unitData.previewData.SetHp(2);
    }
}
