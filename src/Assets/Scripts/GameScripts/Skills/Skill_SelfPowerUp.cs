/// <summary>
/// On each countdown, loads args[0] as PowerAdded into its own unit and shows the skill text.
/// </summary>
public class Skill_SelfPowerUp : ShipUnitSkill, ICountDown
{
    void ICountDown.OnCountDown()
    {
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        SkillTextFlow();
    }
}
