/// <summary>
/// When this unit itself loads power, adds 2 to the Buff_Charge count of each unit from
/// GetShipUnits whose skill implements ICharge. The preview pass adds to countPreview instead.
/// </summary>
public class Skill_QuotaCharge : ShipUnitSkill, ILoadPower
{
	public void OnLoadPower(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		foreach (ShipUnitController current in GetShipUnits())
		{
			if (current.skill is ICharge)
			{
				// Each matching ICharge unit must carry a Buff_Charge. The increment is a fixed 2,
				// not read from args.
				current.GetBuff<Buff_Charge>().count.Value += 2;
			}
		}
		SkillTextFlow();
	}

	public void OnLoadPowerPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		foreach (ShipUnitController current in GetShipUnits())
		{
			if (current.skill is ICharge)
			{
				current.GetBuff<Buff_Charge>().countPreview.Value += 2;
            }
        }
	}
}
