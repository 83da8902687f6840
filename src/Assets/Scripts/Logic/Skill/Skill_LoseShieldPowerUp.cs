/// <summary>
/// When a ship of the same flag takes nonzero shield damage, loads args[0] added power into this
/// unit; a zero value is ignored, and the preview path loads preview power without text.
/// </summary>
public class Skill_LoseShieldPowerUp : ShipUnitSkill, IShieldDamaged
{
    public void OnShieldDamaged(ShipData shipData, int value)
    {
        if (value == 0)
        {
            return;
        }
        if (IsSameFlag(shipData))
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            SkillTextFlow();
        }
    }

    public void OnShieldDamagedPreview(ShipData shipData, int value)
    {
        if (value == 0)
        {
            return;
        }
        if (IsSameFlag(shipData))
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }
}
